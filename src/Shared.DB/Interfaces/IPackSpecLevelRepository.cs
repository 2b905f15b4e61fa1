/*
 * PackSpecLevel repository contract that adds listing the levels of one PackSpec id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IPackSpecLevelRepository : IBaseEntityRepository<PackSpecLevel>
    {
        Task<List<PackSpecLevel>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null);
    }
}
