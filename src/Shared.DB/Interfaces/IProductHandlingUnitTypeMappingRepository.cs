/*
 * Contract for ProductHandlingUnitTypeMapping rows whose only addition is a GetAllAsync overload
 * led by a ProductHandlingUnitTypeMappingFilter.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
    public interface IProductHandlingUnitTypeMappingRepository : IBaseEntityRepository<ProductHandlingUnitTypeMapping>
    {
        Task<List<ProductHandlingUnitTypeMapping>> GetAllAsync(ProductHandlingUnitTypeMappingFilter filter = null, string[] includes = null, bool includeDeleted = false);
    }
}
