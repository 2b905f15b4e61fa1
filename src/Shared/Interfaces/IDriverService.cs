/*
 * Driver data contract like ICustomerService without code and VAT lookups or order-aware
 * pagination: id lookup, listings, paging, ordered navigation, single add, update and delete, and
 * bulk save.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IDriverService
	{
		Task<Driver?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<Driver>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<Driver>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<Driver>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<Driver?> GetFirstAsync(List<OrderCriterion<Driver>>? orderCriteria = null, string[]? includes = null);
		Task<Driver?> GetLastAsync(List<OrderCriterion<Driver>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Steps from the record with currentId under optional order criteria; the result may be
		/// null.
		/// </summary>
		Task<Driver?> GetNextAsync(Guid currentId, List<OrderCriterion<Driver>>? orderCriteria = null, string[]? includes = null);
		Task<Driver?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Driver>>? orderCriteria = null, string[]? includes = null);
		Task<Driver> AddAsync(Driver entity);
		Task<Driver> UpdateAsync(Driver entity);
		Task<bool> DeleteAsync(Driver entity);
		/// <summary>
		/// Returns the two counts that Drivers_Changed takes alongside a deleted count.
		/// </summary>
		Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Driver> entities);
	}
}
