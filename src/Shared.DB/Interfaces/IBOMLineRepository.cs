/*
 * BOMLine repository contract: the base operations plus fetching lines by BOM id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IBOMLineRepository : IBaseEntityRepository<BOMLine>
    {
        Task<List<BOMLine>> GetByBOMIdAsync(Guid bomId, string[]? includes = null);
    }
}
