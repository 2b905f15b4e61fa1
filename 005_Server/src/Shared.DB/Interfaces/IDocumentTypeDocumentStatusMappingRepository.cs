using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IDocumentTypeDocumentStatusMappingRepository : IBaseEntityRepository<DocumentTypeDocumentStatusMapping>
    {
    }
}
