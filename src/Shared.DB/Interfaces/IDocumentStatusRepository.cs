/*
 * DocumentStatus repository contract adding a single lookup by code.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IDocumentStatusRepository : IBaseEntityRepository<DocumentStatus>
    {
        Task<DocumentStatus> FindByCodeAsync(string code, string[] includes = null);
    }
}
