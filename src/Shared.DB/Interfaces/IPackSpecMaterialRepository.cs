/*
 * PackSpecMaterial repository contract adding a list query by PackSpecLevel id over the base
 * operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IPackSpecMaterialRepository : IBaseEntityRepository<PackSpecMaterial>
    {
        Task<List<PackSpecMaterial>> GetByPackSpecLevelIdAsync(Guid packSpecLevelId, string[] includes = null);
    }
}
