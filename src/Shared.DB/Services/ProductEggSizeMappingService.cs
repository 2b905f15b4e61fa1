using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class ProductEggSizeMappingService(
    AppDbContext dbContext,
    IProductEggSizeMappingRepository ProductEggSizeMappingRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<ProductEggSizeMapping>(dbContext, ProductEggSizeMappingRepository, entityEventStore),
        IProductEggSizeMappingService
{
    private IProductEggSizeMappingRepository _ProductEggSizeMappingRepository =
        ProductEggSizeMappingRepository;

    public async Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[] includes = null)
    {
        return await _ProductEggSizeMappingRepository.GetByProductIdAsync(productId, includes);
    }

    public async Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter? filter = null,
        string[] includes = null, bool includeDeleted = false)
    {
        return await _ProductEggSizeMappingRepository.GetAllAsync(filter, includes, includeDeleted);
    }
}
