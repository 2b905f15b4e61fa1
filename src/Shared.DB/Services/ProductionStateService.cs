/*
 * Exposes ProductionState entities through the shared base entity service and its service
 * interface, with no members of its own.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class ProductionStateService(
    AppDbContext dbContext,
    IProductionStateRepository productionStateRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<ProductionState>(dbContext, productionStateRepository, entityEventStore),
        IProductionStateService
{
}
