/*
 * Declares the data access contract for HandlingUnitType entities: full, updated-since and paged
 * lists, lookup by id, navigation through records in an order set by OrderCriterion lists, and
 * single-entity add, update and delete.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IHandlingUnitTypeService
	{
		Task<List<HandlingUnitType>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<HandlingUnitType>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<List<HandlingUnitType>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<HandlingUnitType?> FindByIdAsync(Guid id, string[]? includes = null);
		/// <summary>
		/// GetFirstAsync and GetLastAsync take only the optional order criteria, while GetNextAsync
		/// and GetPreviousAsync also need the current record's id; all four return a nullable
		/// HandlingUnitType.
		/// </summary>
		Task<HandlingUnitType?> GetFirstAsync(List<OrderCriterion<HandlingUnitType>>? orderCriteria = null, string[]? includes = null);
		Task<HandlingUnitType?> GetLastAsync(List<OrderCriterion<HandlingUnitType>>? orderCriteria = null, string[]? includes = null);
		Task<HandlingUnitType?> GetNextAsync(Guid currentId, List<OrderCriterion<HandlingUnitType>>? orderCriteria = null, string[]? includes = null);
		Task<HandlingUnitType?> GetPreviousAsync(Guid currentId, List<OrderCriterion<HandlingUnitType>>? orderCriteria = null, string[]? includes = null);
		Task<HandlingUnitType> AddAsync(HandlingUnitType entity);
		Task<HandlingUnitType> UpdateAsync(HandlingUnitType entity);
		Task<bool> DeleteAsync(HandlingUnitType entity);
	}
}
