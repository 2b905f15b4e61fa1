/*
 * Product repository contract adding lookups by type, reference and barcode, supplier-scoped
 * lookups by reference or GTIN, and ProductFilter overloads of list, count and paging.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
    public interface IProductRepository : IBaseEntityRepository<Product>
    {
        Task<List<Product>> GetOfTypeAsync(Guid productTypeId, string[]? includes = null);
        Task<Product?> FindByReferenceAsync(string reference, string[]? includes = null);
        Task<Product?> FindByBarcodeAsync(string barcode, string[]? includes = null);
        /// <summary>
        /// Both supplier lookups take the supplier id before the code string, and each returns one
        /// nullable product.
        /// </summary>
        Task<Product?> FindBySupplierReferenceAsync(Guid supplierId, string reference, string[]? includes = null);
        Task<Product?> FindBySupplierGTINAsync(Guid supplierId, string gtin, string[]? includes = null);
        /// <summary>
        /// Unlike the base GetAllAsync, this overload has no includeDeleted switch.
        /// </summary>
        Task<List<Product>> GetAllAsync(ProductFilter? filter = null, string[]? includes = null);
        Task<int> GetCountAsync(string? search = null, ProductFilter? filter = null);
        Task<List<Product>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, ProductFilter? filter = null, string[]? includes = null);
    }
}
