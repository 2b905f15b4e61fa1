/*
 * Read-only client for document line allocations. It asks the hub for the allocations of one
 * document line, loading the related entities named in includes, and returns the list as given.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    public class DocumentLineAllocationService : IDocumentLineAllocationService
    {
        private readonly IApiClient _apiClient;

        public DocumentLineAllocationService(IApiClient apiClient)
        {
            _apiClient = apiClient;
        }
        public async Task<List<DocumentLineAllocation>> GetByDocumentLineIdAsync(Guid documentLineId, string[] includes = null)
        {
            return await _apiClient.Hub.DocumentLineAllocation_GetByDocumentLineIdAsync(documentLineId, includes);
        }
    }
}
