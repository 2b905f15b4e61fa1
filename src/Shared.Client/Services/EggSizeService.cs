/*
 * Fetches the list of egg sizes from the API hub, passing the include paths and the deleted flag
 * through unchanged.
 */
using Shared.Client.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class EggSizeService
{
    private readonly IApiClient _apiClient;

    public async Task<List<EggSize>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggSize_GetAllAsync(includes, includeDeleted);
    }

    public EggSizeService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }
}
