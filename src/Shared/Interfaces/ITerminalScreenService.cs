/*
 * Read-only contract offering just a full list of TerminalScreen entities.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ITerminalScreenService
	{
		Task<List<TerminalScreen>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
	}
}
