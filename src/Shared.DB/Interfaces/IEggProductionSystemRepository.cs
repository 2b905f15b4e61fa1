/*
 * EggProductionSystem repository contract limited to the base entity operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IEggProductionSystemRepository : IBaseEntityRepository<EggProductionSystem>
    {
    }
}
