/*
 * Entity service for DocumentLineAllocation that adds a lookup of all allocations for one document
 * line, forwarded to its repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class DocumentLineAllocationService(
        AppDbContext dbContext,
        IDocumentLineAllocationRepository documentLineAllocationRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<DocumentLineAllocation>(dbContext, documentLineAllocationRepository, entityEventStore),
            IDocumentLineAllocationService
    {
        /// <summary>
        /// The repository also given to the base class, kept under its own interface for
        /// GetByDocumentLineIdAsync.
        /// </summary>
        private readonly IDocumentLineAllocationRepository _documentLineAllocationRepository = documentLineAllocationRepository;

        public async Task<List<DocumentLineAllocation>> GetByDocumentLineIdAsync(Guid documentLineId, string[]? includes = null)
        {
            // Includes are passed through untouched.
            return await _documentLineAllocationRepository.GetByDocumentLineIdAsync(documentLineId, includes);
        }
    }
}
