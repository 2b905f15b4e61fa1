/*
 * Declares the contract for ProductHandlingUnitTypeMapping entities: a full list that accepts a
 * filter, lookup by id, updated-since and paged lists, and single-entity add, update and delete.
 */
using Shared.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	public interface IProductHandlingUnitTypeMappingService
	{
		Task<List<ProductHandlingUnitTypeMapping>> GetAllAsync(ProductHandlingUnitTypeMappingFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
		Task<ProductHandlingUnitTypeMapping?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<ProductHandlingUnitTypeMapping>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// Accepts free-text search but, unlike GetAllAsync, no
		/// ProductHandlingUnitTypeMappingFilter.
		/// </summary>
		Task<PaginatedResult<ProductHandlingUnitTypeMapping>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<ProductHandlingUnitTypeMapping> AddAsync(ProductHandlingUnitTypeMapping entity);
		Task<ProductHandlingUnitTypeMapping> UpdateAsync(ProductHandlingUnitTypeMapping entity);
		Task<bool> DeleteAsync(ProductHandlingUnitTypeMapping entity);
	}
}
