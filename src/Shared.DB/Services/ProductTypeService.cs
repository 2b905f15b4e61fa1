/*
 * Exposes ProductType records with only the base entity service behaviour, passing the repository
 * and event store through unchanged.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class ProductTypeService(
    AppDbContext dbContext,
    IProductTypeRepository productTypeRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<ProductType>(dbContext, productTypeRepository, entityEventStore),
        IProductTypeService
{
}
