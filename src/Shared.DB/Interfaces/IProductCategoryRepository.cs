/*
 * ProductCategory repository contract with nothing beyond the base operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IProductCategoryRepository : IBaseEntityRepository<ProductCategory>
    {
    }
}
