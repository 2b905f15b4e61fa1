/*
 * BOM repository contract: base operations plus a query by product id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IBOMRepository : IBaseEntityRepository<BOM>
    {
        Task<List<BOM>> GetByProductIdAsync(Guid productId, string[]? includes = null);
    }
}
