/*
 * ProductEggSizeMapping repository contract that lists the mappings of one product id, and
 * overloads GetAllAsync with a ProductEggSizeMappingFilter ahead of includes and includeDeleted.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
    public interface IProductEggSizeMappingRepository : IBaseEntityRepository<ProductEggSizeMapping>
    {
        Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[] includes = null);
        Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter filter = null, string[] includes = null, bool includeDeleted = false);
    }
}
