/*
 * EggSize repository contract, the base operations and nothing more.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IEggSizeRepository : IBaseEntityRepository<EggSize>
    {
    }
}
