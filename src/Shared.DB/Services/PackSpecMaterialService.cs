/*
 * Exposes the base entity service operations for PackSpecMaterial records and adds no members of
 * its own. The constructor only passes the context, repository and event store to
 * BaseDBEntityService.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class PackSpecMaterialService : BaseDBEntityService<PackSpecMaterial>, IPackSpecMaterialService
    {
        public PackSpecMaterialService(AppDbContext dbContext, IPackSpecMaterialRepository packSpecMaterialRepository, IEntityEventStore entityEventStore)
            : base(dbContext, packSpecMaterialRepository, entityEventStore)
        {
        }
    }
}
