/*
 * Declares the data access contract for Series entities: lookups by id and by code, full,
 * updated-since and paged lists, navigation ordered by OrderCriterion lists, and single-entity
 * add, update and delete.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ISeriesService
	{
		Task<Series?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<Series?> FindByCodeAsync(string code, string[]? includes = null);
		Task<List<Series>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<Series>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<Series>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<Series?> GetFirstAsync(List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null);
		Task<Series?> GetLastAsync(List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current Series id as well as the optional order criteria; GetPreviousAsync
		/// takes the same pair, and both results are nullable.
		/// </summary>
		Task<Series?> GetNextAsync(Guid currentId, List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null);
		Task<Series?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null);
		Task<Series> AddAsync(Series entity);
		Task<Series> UpdateAsync(Series entity);
		Task<bool> DeleteAsync(Series entity);
	}
}
