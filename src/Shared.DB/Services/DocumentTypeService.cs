/*
 * Entity service for DocumentType with no members of its own; all behaviour comes from
 * BaseDBEntityService with this repository and event store.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DocumentTypeService(
        AppDbContext dbContext,
        IDocumentTypeRepository documentTypeRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<DocumentType>(dbContext, documentTypeRepository, entityEventStore),
            IDocumentTypeService
    {
    }
}
