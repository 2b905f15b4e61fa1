/*
 * Read-only contract for LocationType entities: lookup by id plus full and updated-since lists,
 * with no write methods.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ILocationTypeService
	{
		Task<LocationType?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<LocationType>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<LocationType>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
	}
}
