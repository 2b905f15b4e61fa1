/*
 * LocationType repository contract with just the base operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ILocationTypeRepository : IBaseEntityRepository<LocationType>
    {
    }
}
