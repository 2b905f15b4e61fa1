/*
 * Declares the data access contract for Terminal entities: lookups by id and code, full,
 * per-terminal-type, updated-since and paged lists, ordered navigation, and single-entity add,
 * update and delete.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ITerminalService
	{
		Task<Terminal?> FindByIdAsync(Guid id, string[]? includes = null);
		/// <summary>
		/// Declares a non-nullable Terminal result, unlike FindByIdAsync, whose result is nullable.
		/// </summary>
		Task<Terminal> FindByCodeAsync(string code, string[]? includes = null);
		Task<List<Terminal>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// Selects by a terminal type code string rather than by a type id.
		/// </summary>
		Task<List<Terminal>> GetByTerminalTypeCodeAsync(string terminalTypeCode, string[]? includes = null);
		Task<List<Terminal>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<Terminal>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<Terminal?> GetFirstAsync(List<OrderCriterion<Terminal>>? orderCriteria = null, string[]? includes = null);
		Task<Terminal?> GetLastAsync(List<OrderCriterion<Terminal>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current terminal's id besides the optional order criteria; GetPreviousAsync
		/// takes the same pair.
		/// </summary>
		Task<Terminal?> GetNextAsync(Guid currentId, List<OrderCriterion<Terminal>>? orderCriteria = null, string[]? includes = null);
		Task<Terminal?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Terminal>>? orderCriteria = null, string[]? includes = null);
		Task<Terminal> AddAsync(Terminal entity);
		Task<Terminal> UpdateAsync(Terminal entity);
		Task<bool> DeleteAsync(Terminal entity);
	}
}
