/*
 * Declares the data access contract for EggGrader entities: a paged search, full lists, lists of
 * records updated since a given time, lookup by id and single-entity writes.
 */
using Shared.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IEggGraderService
	{
		Task<List<EggGrader>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// The only method here that takes search text, and the only one that returns a
		/// PaginatedResult instead of a list.
		/// </summary>
		Task<PaginatedResult<EggGrader>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<List<EggGrader>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<EggGrader?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<EggGrader> AddAsync(EggGrader entity);
		Task<EggGrader> UpdateAsync(EggGrader entity);
		Task<bool> DeleteAsync(EggGrader entity);
	}
}
