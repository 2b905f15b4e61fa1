/*
 * Declares the data access contract for UOM entities: lookup by id, full, updated-since and paged
 * lists, ordered navigation, single-entity writes, and a query for the system base unit.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IUOMService
	{
		Task<UOM?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<UOM>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<UOM>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<UOM>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<UOM?> GetFirstAsync(List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null);
		Task<UOM?> GetLastAsync(List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current UOM id besides the optional order criteria; GetPreviousAsync has the
		/// same parameters.
		/// </summary>
		Task<UOM?> GetNextAsync(Guid currentId, List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null);
		Task<UOM?> GetPreviousAsync(Guid currentId, List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null);
		Task<UOM> AddAsync(UOM entity);
		Task<UOM> UpdateAsync(UOM entity);
		Task<bool> DeleteAsync(UOM entity);
		/// <summary>
		/// Takes no id or filter, only includes, and its result is nullable.
		/// </summary>
		Task<UOM?> GetSystemBaseUnitAsync(string[]? includes = null);
	}
}
