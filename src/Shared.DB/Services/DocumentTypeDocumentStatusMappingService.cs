/*
 * Entity service for DocumentTypeDocumentStatusMapping that adds a lookup of all mappings for one
 * document type, forwarded unchanged to its repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DocumentTypeDocumentStatusMappingService(
        AppDbContext dbContext,
        IDocumentTypeDocumentStatusMappingRepository documentTypeDocumentStatusMappingRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<DocumentTypeDocumentStatusMapping>(dbContext, documentTypeDocumentStatusMappingRepository, entityEventStore),
            IDocumentTypeDocumentStatusMappingService
    {
        /// <summary>
        /// The same repository object passed to the base class, kept under its specific interface
        /// so GetByDocumentTypeIdAsync is reachable.
        /// </summary>
        private readonly IDocumentTypeDocumentStatusMappingRepository _documentTypeDocumentStatusMappingRepository = documentTypeDocumentStatusMappingRepository;

        public async Task<List<DocumentTypeDocumentStatusMapping>> GetByDocumentTypeIdAsync(Guid documentTypeId, string[]? includes = null)
        {
            // Includes go through as given.
            return await _documentTypeDocumentStatusMappingRepository.GetByDocumentTypeIdAsync(documentTypeId, includes);
        }
    }
}
