/*
 * Entity service for EggSize whose behaviour all comes from BaseDBEntityService.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;

namespace Shared.DB.Services
{
    public class EggSizeService(
        AppDbContext dbContext,
        IEggSizeRepository eggSizeRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<EggSize>(dbContext, eggSizeRepository, entityEventStore)
    {
    }
}
