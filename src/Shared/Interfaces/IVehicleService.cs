/*
 * Declares the data access contract for Vehicle entities: full, updated-since and paged lists,
 * lookups by id and license plate, ordered navigation, single-entity writes, and a bulk save that
 * returns created and updated counts.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IVehicleService
	{
		Task<List<Vehicle>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<Vehicle>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<Vehicle>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<Vehicle?> FindByIdAsync(Guid id, string[]? includes = null);
		/// <summary>
		/// Declares a non-nullable Vehicle result, unlike FindByIdAsync.
		/// </summary>
		Task<Vehicle> FindByLicensePlateAsync(string licensePlate, string[]? includes = null);
		Task<Vehicle?> GetFirstAsync(List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null);
		Task<Vehicle?> GetLastAsync(List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current vehicle's id besides the optional order criteria; GetPreviousAsync
		/// takes the same pair.
		/// </summary>
		Task<Vehicle?> GetNextAsync(Guid currentId, List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null);
		Task<Vehicle?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null);
		Task<Vehicle> AddAsync(Vehicle entity);
		Task<Vehicle> UpdateAsync(Vehicle entity);
		Task<bool> DeleteAsync(Vehicle entity);
		Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Vehicle> entities);
	}
}
