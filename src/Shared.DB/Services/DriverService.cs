/*
 * Entity service for Driver that only wires the context, repository and event store into
 * BaseDBEntityService.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DriverService(
        AppDbContext dbContext,
        IDriverRepository driverRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<Driver>(dbContext, driverRepository, entityEventStore),
            IDriverService
    {
    }
}
