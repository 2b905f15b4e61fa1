/*
 * Customer data contract: lookups by id, code and VAT number, full and since-date listings,
 * paginated search, first, last, next and previous navigation under optional order criteria, plus
 * add, update, delete and bulk save.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ICustomerService
	{
		Task<Customer?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<Customer?> FindByCodeAsync(string code, string[]? includes = null);
		Task<Customer?> FindByVatNumberAsync(string vatNumber, string[]? includes = null);
		Task<List<Customer>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<Customer>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<Customer>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		/// <summary>
		/// Like GetPaginatedAsync but also takes order criteria.
		/// </summary>
		Task<PaginatedResult<Customer>> GetPaginated2Async(int pageNumber, int pageSize, string? search = null, List<OrderCriterion<Customer>>? orderCriteria = null, string[]? includes = null);
		Task<Customer?> GetFirstAsync(List<OrderCriterion<Customer>>? orderCriteria = null, string[]? includes = null);
		Task<Customer?> GetLastAsync(List<OrderCriterion<Customer>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Steps from the record with currentId; the result is nullable, as for the other
		/// navigation calls.
		/// </summary>
		Task<Customer?> GetNextAsync(Guid currentId, List<OrderCriterion<Customer>>? orderCriteria = null, string[]? includes = null);
		Task<Customer?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Customer>>? orderCriteria = null, string[]? includes = null);
		Task<Customer> AddAsync(Customer entity);
		Task<Customer> UpdateAsync(Customer entity);
		Task<bool> DeleteAsync(Customer entity);
		/// <summary>
		/// Returns created and updated counts, the same two numbers Customers_Changed and
		/// EntitiesChangedEvent carry besides deletions.
		/// </summary>
		Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Customer> entities);
	}
}
