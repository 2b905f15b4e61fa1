/*
 * DocumentType repository contract offering just the base operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IDocumentTypeRepository : IBaseEntityRepository<DocumentType>
    {
    }
}
