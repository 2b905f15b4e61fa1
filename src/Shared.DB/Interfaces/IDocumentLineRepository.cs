/*
 * DocumentLine repository contract adding a list query by document id and one add-or-update entry
 * point.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IDocumentLineRepository : IBaseEntityRepository<DocumentLine>
    {
        Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null);
        Task<DocumentLine> AddOrUpdateAsync(DocumentLine entity);
    }
}
