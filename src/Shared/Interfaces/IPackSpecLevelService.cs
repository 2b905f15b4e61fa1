/*
 * Read-only contract offering just a full list of PackSpecLevel entities.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IPackSpecLevelService
	{
		Task<List<PackSpecLevel>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
	}
}
