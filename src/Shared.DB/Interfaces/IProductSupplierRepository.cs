/*
 * ProductSupplier repository contract adding a query for all rows of one product id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IProductSupplierRepository : IBaseEntityRepository<ProductSupplier>
    {
        Task<List<ProductSupplier>> GetAllOfProductAsync(Guid productId, string[]? includes = null);
    }
}
