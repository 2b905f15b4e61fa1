/*
 * Contract for TerminalState entities: lookup by id, full and updated-since lists, add and update,
 * with no delete method.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ITerminalStateService
	{
		Task<TerminalState?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<TerminalState>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<TerminalState>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<TerminalState> AddAsync(TerminalState entity);
		Task<TerminalState> UpdateAsync(TerminalState entity);
	}
}
