/*
 * Declares the data access contract for Location entities: lookup by id, full, updated-since and
 * paged lists, ordered navigation and single-entity writes. The full and paged lists also accept a
 * LocationFilter.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	public interface ILocationService
	{
		Task<Location?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<Location>> GetAllAsync(LocationFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// Unlike GetAllAsync and GetPaginatedAsync, takes no LocationFilter.
		/// </summary>
		Task<List<Location>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<Location>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, LocationFilter? filter = null, string[]? includes = null);
		Task<Location?> GetFirstAsync(List<OrderCriterion<Location>>? orderCriteria = null, string[]? includes = null);
		Task<Location?> GetLastAsync(List<OrderCriterion<Location>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current location's id besides the optional order criteria; GetPreviousAsync
		/// has the same shape.
		/// </summary>
		Task<Location?> GetNextAsync(Guid currentId, List<OrderCriterion<Location>>? orderCriteria = null, string[]? includes = null);
		Task<Location?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Location>>? orderCriteria = null, string[]? includes = null);
		Task<Location> AddAsync(Location entity);
		Task<Location> UpdateAsync(Location entity);
		Task<bool> DeleteAsync(Location entity);
	}
}
