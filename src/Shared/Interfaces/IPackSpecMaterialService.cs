/*
 * Read-only contract offering just a full list of PackSpecMaterial entities.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IPackSpecMaterialService
	{
		Task<List<PackSpecMaterial>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
	}
}
