/*
 * Declares the data access contract for PackSpec entities: lookup by id, full, updated-since and
 * paged lists, navigation in an order set by OrderCriterion lists, and single-entity add, update
 * and delete.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IPackSpecService
	{
		Task<PackSpec?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<PackSpec>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<PackSpec>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<PackSpec>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<PackSpec?> GetFirstAsync(List<OrderCriterion<PackSpec>>? orderCriteria = null, string[]? includes = null);
		Task<PackSpec?> GetLastAsync(List<OrderCriterion<PackSpec>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Takes the current PackSpec's id as well as the optional order criteria; GetPreviousAsync
		/// mirrors it, and both return a nullable PackSpec.
		/// </summary>
		Task<PackSpec?> GetNextAsync(Guid currentId, List<OrderCriterion<PackSpec>>? orderCriteria = null, string[]? includes = null);
		Task<PackSpec?> GetPreviousAsync(Guid currentId, List<OrderCriterion<PackSpec>>? orderCriteria = null, string[]? includes = null);
		Task<PackSpec> AddAsync(PackSpec entity);
		Task<PackSpec> UpdateAsync(PackSpec entity);
		Task<bool> DeleteAsync(PackSpec entity);
	}
}
