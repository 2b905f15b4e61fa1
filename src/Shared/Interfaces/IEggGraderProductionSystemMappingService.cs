/*
 * Declares the data access contract for EggGraderProductionSystemMapping entities: full lists,
 * lists of records updated since a given time, lookup by id, listing by egg grader, and
 * single-entity add, update and delete.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IEggGraderProductionSystemMappingService
	{
		Task<List<EggGraderProductionSystemMapping>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<EggGraderProductionSystemMapping>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<EggGraderProductionSystemMapping?> FindByIdAsync(Guid id, string[]? includes = null);
		/// <summary>
		/// Takes one egg grader id and, unlike GetAllAsync, has no includeDeleted parameter.
		/// </summary>
		Task<List<EggGraderProductionSystemMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null);
		Task<EggGraderProductionSystemMapping> AddAsync(EggGraderProductionSystemMapping entity);
		Task<EggGraderProductionSystemMapping> UpdateAsync(EggGraderProductionSystemMapping entity);
		Task<bool> DeleteAsync(EggGraderProductionSystemMapping entity);
	}
}
