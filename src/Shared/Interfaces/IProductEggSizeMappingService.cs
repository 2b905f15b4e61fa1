/*
 * Declares the contract for ProductEggSizeMapping entities: a filtered full list, an updated-since
 * list, lookup by id, listing by product and single-entity writes.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.Interfaces
{
	public interface IProductEggSizeMappingService
	{
		Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
		/// <summary>
		/// Takes no ProductEggSizeMappingFilter, unlike GetAllAsync.
		/// </summary>
		Task<List<ProductEggSizeMapping>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<ProductEggSizeMapping?> FindByIdAsync(Guid id, string[]? includes = null);
		/// <summary>
		/// Takes one product id and, unlike GetAllAsync, has no includeDeleted flag.
		/// </summary>
		Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[]? includes = null);
		Task<ProductEggSizeMapping> AddAsync(ProductEggSizeMapping entity);
		Task<ProductEggSizeMapping> UpdateAsync(ProductEggSizeMapping entity);
		Task<bool> DeleteAsync(ProductEggSizeMapping entity);
	}
}
