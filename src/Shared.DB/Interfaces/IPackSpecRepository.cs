/*
 * PackSpec repository contract offering only the base entity operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IPackSpecRepository : IBaseEntityRepository<PackSpec>
    {
    }
}
