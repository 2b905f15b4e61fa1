/*
 * Declares the data access contract for Supplier entities: lookups by id and code, full,
 * updated-since and paged lists, ordered navigation, single-entity writes, and a bulk save that
 * returns how many records it created and how many it updated.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	public interface ISupplierService
	{
		Task<List<Supplier>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<Supplier?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<Supplier?> FindByCodeAsync(string code, string[]? includes = null);
		Task<List<Supplier>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// Takes an optional SupplierFilter besides the search text, whereas GetAllAsync takes no
		/// filter.
		/// </summary>
		Task<PaginatedResult<Supplier>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, SupplierFilter? filter = null, string[]? includes = null);
		Task<Supplier?> GetFirstAsync(List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null);
		Task<Supplier?> GetLastAsync(List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null);
		Task<Supplier?> GetNextAsync(Guid currentId, List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current supplier's id besides the optional order criteria, like GetNextAsync.
		/// </summary>
		Task<Supplier?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null);
		Task<Supplier> AddAsync(Supplier entity);
		Task<Supplier> UpdateAsync(Supplier entity);
		Task<bool> DeleteAsync(Supplier entity);
		Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Supplier> entities);
	}
}
