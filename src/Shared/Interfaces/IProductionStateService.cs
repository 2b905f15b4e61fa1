/*
 * Read-only contract offering just a full list of ProductionState entities.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IProductionStateService
	{
		Task<List<ProductionState>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
	}
}
