/*
 * Declares the data access contract for TerminalTemplate entities: full, updated-since and paged
 * lists, lookup by id, navigation ordered by OrderCriterion lists, and single-entity add, update
 * and delete.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ITerminalTemplateService
	{
		Task<List<TerminalTemplate>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<TerminalTemplate>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<TerminalTemplate>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<TerminalTemplate?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<TerminalTemplate?> GetFirstAsync(List<OrderCriterion<TerminalTemplate>>? orderCriteria = null, string[]? includes = null);
		Task<TerminalTemplate?> GetLastAsync(List<OrderCriterion<TerminalTemplate>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current template's id besides the optional order criteria; GetPreviousAsync
		/// takes the same pair, while GetFirstAsync and GetLastAsync take only the criteria.
		/// </summary>
		Task<TerminalTemplate?> GetNextAsync(Guid currentId, List<OrderCriterion<TerminalTemplate>>? orderCriteria = null, string[]? includes = null);
		Task<TerminalTemplate?> GetPreviousAsync(Guid currentId, List<OrderCriterion<TerminalTemplate>>? orderCriteria = null, string[]? includes = null);
		Task<TerminalTemplate> AddAsync(TerminalTemplate entity);
		Task<TerminalTemplate> UpdateAsync(TerminalTemplate entity);
		Task<bool> DeleteAsync(TerminalTemplate entity);
	}
}
