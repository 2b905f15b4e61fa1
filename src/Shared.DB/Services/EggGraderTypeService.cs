/*
 * Entity service for EggGraderType that adds no members; the constructor only passes its
 * dependencies to BaseDBEntityService.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class EggGraderTypeService(
        AppDbContext dbContext,
        IEggGraderTypeRepository eggGraderTypeRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<EggGraderType>(dbContext, eggGraderTypeRepository, entityEventStore),
            IEggGraderTypeService
    {
    }
}
