/*
 * Read-only client for egg production systems. Both queries forward their arguments to the API hub
 * and return its list unchanged, with no caching and no events.
 */
using Shared.Client.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class EggProductionSystemService : IEggProductionSystemService
{
    private readonly IApiClient _apiClient;

    public async Task<List<EggProductionSystem>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggProductionSystem_GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// dateTime is forwarded without conversion or checks, so its value and Kind reach the hub
    /// exactly as the caller built them.
    /// </summary>
    public async Task<List<EggProductionSystem>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggProductionSystem_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public EggProductionSystemService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }
}
