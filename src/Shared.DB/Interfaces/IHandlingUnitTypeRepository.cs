/*
 * HandlingUnitType repository contract offering only the base operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IHandlingUnitTypeRepository : IBaseEntityRepository<HandlingUnitType>
    {
    }
}
