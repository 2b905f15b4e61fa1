/*
 * Client for document lines that forwards reads, adds and updates to the hub's DocumentLine_
 * methods. Unlike the customer and driver services, it holds no event store, so adding or updating
 * a line raises no entity event.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    public class DocumentLineService : IDocumentLineService
    {
        private readonly IApiClient _apiClient;

        public DocumentLineService(IApiClient apiClient)
        {
            _apiClient = apiClient;
        }

        public async Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[] includes = null)
        {
            return await _apiClient.Hub.DocumentLine_GetByDocumentIdAsync(documentId, includes);
        }

        public async Task<DocumentLine> AddAsync(DocumentLine documentLine)
        {
            return await _apiClient.Hub.DocumentLine_AddAsync(documentLine);
        }

        public async Task<DocumentLine> UpdateAsync(DocumentLine documentLine)
        {
            return await _apiClient.Hub.DocumentLine_UpdateAsync(documentLine);
        }
    }
}
