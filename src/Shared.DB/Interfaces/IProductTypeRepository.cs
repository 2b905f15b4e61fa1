/*
 * ProductType repository contract exposing only the base operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IProductTypeRepository : IBaseEntityRepository<ProductType>
    {
    }
}
