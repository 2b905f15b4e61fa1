/*
 * Exposes ProductCategory entities only through the shared base entity service, which receives the
 * context, repository and event store.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;

namespace Shared.DB.Services;

public class ProductCategoryService(
    AppDbContext dbContext,
    IProductCategoryRepository productCategoryRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<ProductCategory>(dbContext, productCategoryRepository, entityEventStore)
{
}
