/*
 * Read-only contract for EggProductionSystem entities: a full list and a list of records updated
 * since a given time.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IEggProductionSystemService
	{
		Task<List<EggProductionSystem>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<EggProductionSystem>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
	}
}
