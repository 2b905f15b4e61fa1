/*
 * Read-only contract for EggGraderType entities: full lists, lists of records updated since a
 * given time and lookup by id, with no write methods.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IEggGraderTypeService
	{
		Task<List<EggGraderType>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<EggGraderType>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<EggGraderType?> FindByIdAsync(Guid id, string[]? includes = null);
	}
}
