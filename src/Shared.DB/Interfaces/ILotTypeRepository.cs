/*
 * LotType repository contract adding nothing to the base operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ILotTypeRepository : IBaseEntityRepository<LotType>
    {
    }
}
