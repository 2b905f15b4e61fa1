/*
 * Serves product egg size mappings through the shared base entity service. It adds two queries,
 * one by product and one by filter, and both pass their arguments unchanged to the mapping
 * repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class ProductEggSizeMappingService(
    AppDbContext dbContext,
    IProductEggSizeMappingRepository productEggSizeMappingRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<ProductEggSizeMapping>(dbContext, productEggSizeMappingRepository, entityEventStore),
        IProductEggSizeMappingService
{
    private IProductEggSizeMappingRepository _productEggSizeMappingRepository =
        productEggSizeMappingRepository;

    public async Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[] includes = null)
    {
        return await _productEggSizeMappingRepository.GetByProductIdAsync(productId, includes);
    }

    /// <summary>
    /// The repository decides how the filter, the includes and the includeDeleted flag are applied;
    /// this layer adds no checks, and a null filter is passed on as null.
    /// </summary>
    public async Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter? filter = null,
        string[] includes = null, bool includeDeleted = false)
    {
        return await _productEggSizeMappingRepository.GetAllAsync(filter, includes, includeDeleted);
    }
}
