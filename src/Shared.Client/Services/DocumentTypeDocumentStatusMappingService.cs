/*
 * Read-only client for the mappings between document types and document statuses. It forwards
 * lookups by id, full listings, per-type listings and changed-since queries to the hub's
 * DocumentTypeDocumentStatusMapping_ methods and returns the results as given.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System;

namespace Shared.Client.Services
{
    public class DocumentTypeDocumentStatusMappingService : IDocumentTypeDocumentStatusMappingService
    {
        private readonly IApiClient _apiClient;
        private IEntityEventStore _entityEventStore;

        public DocumentTypeDocumentStatusMappingService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<DocumentTypeDocumentStatusMapping> FindByIdAsync(Guid id, string[] includes = null)
        {
            return await _apiClient.Hub.DocumentTypeDocumentStatusMapping_FindByIdAsync(id, includes);
        }

        public async Task<List<DocumentTypeDocumentStatusMapping>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.DocumentTypeDocumentStatusMapping_GetAllAsync(includes, includeDeleted);
        }

        /// <summary>
        /// The filter on one document type is applied by the hub, so callers need not fetch every
        /// mapping and filter it locally.
        /// </summary>
        public async Task<List<DocumentTypeDocumentStatusMapping>> GetByDocumentTypeIdAsync(Guid documentTypeId, string[] includes = null)
        {
            return await _apiClient.Hub.DocumentTypeDocumentStatusMapping_GetByDocumentTypeIdAsync(documentTypeId, includes);
        }

        /// <summary>
        /// As in the other services' changed-since queries, the cutoff and the includeDeleted flag
        /// are passed through unchanged.
        /// </summary>
        public async Task<List<DocumentTypeDocumentStatusMapping>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.DocumentTypeDocumentStatusMapping_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }
    }
}
