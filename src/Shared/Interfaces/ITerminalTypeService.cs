/*
 * Read-only contract offering just a full list of TerminalType entities.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ITerminalTypeService
	{
		Task<List<TerminalType>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
	}
}
