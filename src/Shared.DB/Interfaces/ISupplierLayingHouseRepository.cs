using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ISupplierLayingHouseRepository : IBaseEntityRepository<SupplierLayingHouse>
    {
        /// <summary>
        /// Result is a non-nullable list; includes names navigation paths to load eagerly.
        /// </summary>
        Task<List<SupplierLayingHouse>> GetBySupplierIdAsync(Guid supplierId, string[]? includes = null);
    }
}
