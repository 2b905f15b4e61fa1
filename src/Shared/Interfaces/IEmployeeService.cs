/*
 * Declares the data access contract for Employee entities: lookups by id and code, full, paged and
 * updated-since lists, navigation through records in an order set by OrderCriterion lists,
 * single-entity writes and a bulk save. The bulk save reports how many records it created and how
 * many it updated.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IEmployeeService
	{
		Task<Employee?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<Employee?> FindByCodeAsync(string code, string[]? includes = null);
		Task<List<Employee>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<List<Employee>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<Employee>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<Employee?> GetFirstAsync(List<OrderCriterion<Employee>>? orderCriteria = null, string[]? includes = null);
		Task<Employee?> GetLastAsync(List<OrderCriterion<Employee>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current employee's id besides the optional order criteria; GetPreviousAsync
		/// takes the same pair, and both results are nullable.
		/// </summary>
		Task<Employee?> GetNextAsync(Guid currentId, List<OrderCriterion<Employee>>? orderCriteria = null, string[]? includes = null);
		Task<Employee?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Employee>>? orderCriteria = null, string[]? includes = null);
		Task<Employee> AddAsync(Employee entity);
		Task<Employee> UpdateAsync(Employee entity);
		Task<bool> DeleteAsync(Employee entity);
		Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Employee> entities);
	}
}
