/*
 * Entity service for DocumentStatus that adds a lookup by code, forwarded to its repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DocumentStatusService(
        AppDbContext dbContext,
        IDocumentStatusRepository documentStatusRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<DocumentStatus>(dbContext, documentStatusRepository, entityEventStore),
            IDocumentStatusService
    {
        /// <summary>
        /// The repository also handed to the base class, kept as IDocumentStatusRepository so
        /// FindByCodeAsync can be called.
        /// </summary>
        private readonly IDocumentStatusRepository _documentStatusRepository = documentStatusRepository;

        public async Task<DocumentStatus?> FindByCodeAsync(string code, string[]? includes = null)
        {
            // The nullable result passes through as the repository gives it.
            return await _documentStatusRepository.FindByCodeAsync(code, includes);
        }
    }
}
