/*
 * Reads pack spec product records through the hub, either all of them or those for one product id.
 * Includes and includeDeleted are passed through unchanged, and no events are raised.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    public class PackSpecProductService : IPackSpecProductService
    {
        private readonly IApiClient _apiClient;

        public PackSpecProductService(IApiClient apiClient)
        {
            _apiClient = apiClient;
        }

        public async Task<List<PackSpecProduct>> GetAllAsync(string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.PackSpecProduct_GetAllAsync(includes, includeDeleted);
        }

        /// <summary>
        /// This lookup has no includeDeleted option.
        /// </summary>
        public async Task<List<PackSpecProduct>> GetByProductIdAsync(Guid productId, string[]? includes = null)
        {
            return await _apiClient.Hub.PackSpecProduct_GetByProductIdAsync(productId, includes);
        }
    }
}
