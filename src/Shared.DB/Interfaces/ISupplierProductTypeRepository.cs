using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ISupplierProductTypeRepository : IBaseEntityRepository<SupplierProductType>
    {
        /// <summary>
        /// Result is a non-nullable list; includes names navigation paths to load eagerly.
        /// </summary>
        Task<List<SupplierProductType>> GetBySupplierIdAsync(Guid supplierId, string[]? includes = null);
    }
}
