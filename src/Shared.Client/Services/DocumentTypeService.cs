/*
 * Read-only client for document types that offers only a full listing and a changed-since query,
 * both forwarded unchanged to the hub's DocumentType_ methods. It takes no event store, so nothing
 * here raises entity events.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Events;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    public class DocumentTypeService : IDocumentTypeService
    {
        private readonly IApiClient _apiClient;

        public DocumentTypeService(IApiClient apiClient)
        {
            _apiClient = apiClient;
        }

        public async Task<List<DocumentType>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.DocumentType_GetAllAsync(includes, includeDeleted);
        }

        public async Task<List<DocumentType>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.DocumentType_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }
    }
}
