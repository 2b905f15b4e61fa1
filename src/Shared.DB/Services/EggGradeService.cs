/*
 * Entity service for EggGrade with no members of its own; everything is inherited from
 * BaseDBEntityService.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;

namespace Shared.DB.Services
{
    public class EggGradeService(
        AppDbContext dbContext,
        IEggGradeRepository eggGradeRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<EggGrade>(dbContext, eggGradeRepository, entityEventStore)
    {
    }
}
