/*
 * Entity service for ActivityStatus that adds nothing to BaseDBEntityService; the context,
 * repository and event store all go straight to the base class.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class ActivityStatusService(
        AppDbContext dbContext,
        IActivityStatusRepository activityStatusRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<ActivityStatus>(dbContext, activityStatusRepository, entityEventStore),
            IActivityStatusService
    {
    }
}
