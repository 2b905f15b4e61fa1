/*
 * Exposes the generic entity operations for EggGrader through IEggGraderService, passing its
 * repository to the base class and adding no behavior of its own.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.DB.Services;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class EggGraderService : BaseDBEntityService<EggGrader>, IEggGraderService
    {
        public EggGraderService(AppDbContext dbContext, IEggGraderRepository eggGraderRepository, IEntityEventStore entityEventStore) : base(dbContext, eggGraderRepository, entityEventStore)
        {
        }
    }
}
