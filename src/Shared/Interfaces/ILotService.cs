/*
 * Declares the contract for Lot entities: lookups by one id and by many ids, filtered full and
 * updated-since lists, the latest update time, a paged list and a bulk sync.
 */
using Shared.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	public interface ILotService
	{
		Task<Lot?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<Lot>> GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null);
		/// <summary>
		/// Has no includeDeleted parameter, unlike GetLastUpdatedAtAsync and GetUpdatedSinceAsync.
		/// </summary>
		Task<List<Lot>> GetAllAsync(LotFilter? filter = null, string[]? includes = null);
		Task<DateTime?> GetLastUpdatedAtAsync(LotFilter? filter = null, bool includeDeleted = false);
		Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<Lot>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<List<Lot>> SyncManyAsync(List<Lot> entities);
	}
}
