/*
 * Read-only client for document statuses that forwards lookups by code, full listings and
 * changed-since queries to the hub. A status is looked up here by a code string, the same kind of
 * value DocumentService.SetDocumentStatusAsync sends when changing a document's status.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    public class DocumentStatusService : IDocumentStatusService
    {
        private readonly IApiClient _apiClient;

        public DocumentStatusService(IApiClient apiClient)
        {
            _apiClient = apiClient;
        }

        public async Task<DocumentStatus> FindByCodeAsync(string code, string[] includes = null)
        {
            return await _apiClient.Hub.DocumentStatus_FindByCodeAsync(code, includes);
        }

        public async Task<List<DocumentStatus>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.DocumentStatus_GetAllAsync(includes, includeDeleted);
        }

        public async Task<List<DocumentStatus>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.DocumentStatus_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }
    }
}
