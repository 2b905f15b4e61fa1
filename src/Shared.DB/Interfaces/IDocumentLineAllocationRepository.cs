/*
 * DocumentLineAllocation repository contract that adds reading the allocations of one document
 * line id and a single add-or-update call returning an allocation.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IDocumentLineAllocationRepository : IBaseEntityRepository<DocumentLineAllocation>
    {
        Task<List<DocumentLineAllocation>> GetByDocumentLineIdAsync(Guid documentLineId, string[]? includes = null);
        Task<DocumentLineAllocation> AddOrUpdateAsync(DocumentLineAllocation entity);
    }
}
