/*
 * PackagingMaterialAllocation repository contract adding a per-document list query and one
 * add-or-update entry point that returns the allocation.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IPackagingMaterialAllocationRepository : IBaseEntityRepository<PackagingMaterialAllocation>
    {
        Task<List<PackagingMaterialAllocation>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null);
        Task<PackagingMaterialAllocation> AddOrUpdateAsync(PackagingMaterialAllocation entity);
    }
}
