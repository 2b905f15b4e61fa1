/*
 * Repository contract for ActivityStatus, adding nothing to the base operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IActivityStatusRepository : IBaseEntityRepository<ActivityStatus>
    {
    }
}
