/*
 * Entity service for DocumentLine that adds a lookup of the lines belonging to one document,
 * forwarded to its repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DocumentLineService(
        AppDbContext dbContext,
        IDocumentLineRepository documentLineRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<DocumentLine>(dbContext, documentLineRepository, entityEventStore),
            IDocumentLineService
    {
        /// <summary>
        /// The same instance as the base repository, typed as IDocumentLineRepository for the extra
        /// lookup.
        /// </summary>
        private readonly IDocumentLineRepository _documentLineRepository = documentLineRepository;

        public async Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null)
        {
            // The id and includes pass through unchanged.
            return await _documentLineRepository.GetByDocumentIdAsync(documentId, includes);
        }
    }
}
