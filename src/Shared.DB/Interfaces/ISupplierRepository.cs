using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
    public interface ISupplierRepository : IBaseEntityRepository<Supplier>
    {
        Task<List<Supplier>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, SupplierFilter? filter = null, string[]? includes = null);
        /// <summary>
        /// Pass the same search and filter as GetPaginatedAsync so the count matches the paged
        /// rows.
        /// </summary>
        Task<int> GetCountAsync(string? search = null, SupplierFilter? filter = null);
        Task<Supplier?> FindByCodeAsync(string code, string[]? includes = null);
    }
}
