/*
 * Fetches the company record through Company_GetAsync on the hub and passes on its nullable result
 * without raising any events.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    public class CompanyService : ICompanyService
    {
        private readonly IApiClient _apiClient;

        public CompanyService(IApiClient apiClient)
        {
            _apiClient = apiClient;
        }

        public async Task<Company?> GetAsync()
        {
            return await _apiClient.Hub.Company_GetAsync();
        }
    }
}
