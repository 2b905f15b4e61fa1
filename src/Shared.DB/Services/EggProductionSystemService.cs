/*
 * Entity service for EggProductionSystem with no members of its own, built entirely on
 * BaseDBEntityService and its repository and event store.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class EggProductionSystemService(
        AppDbContext dbContext,
        IEggProductionSystemRepository eggProductionSystemRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<EggProductionSystem>(dbContext, eggProductionSystemRepository, entityEventStore),
            IEggProductionSystemService
    {
    }
}
