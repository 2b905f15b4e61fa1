/*
 * Exposes location types through ILocationTypeService; all behavior comes from
 * BaseDBEntityService, which receives the context, repository and event store as passed in.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class LocationTypeService(
        AppDbContext dbContext,
        ILocationTypeRepository locationTypeRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<LocationType>(dbContext, locationTypeRepository, entityEventStore),
            ILocationTypeService
    {
    }
}
