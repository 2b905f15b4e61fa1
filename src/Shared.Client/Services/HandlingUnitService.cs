/*
 * Client for handling units over the API hub. It offers lookup by label code, filtered and
 * changed-since lists, fetch by ids, the latest update time and a bulk sync. Every method forwards
 * its arguments and returns the hub's result, and none of them raises an entity event.
 */
using Shared.Client.Interfaces;
using Shared.Data.Filters;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class HandlingUnitService : IHandlingUnitService
{
    private readonly IApiClient _apiClient;
    private readonly IEntityEventStore _entityEventStore;

    public async Task<HandlingUnit> FindByLabelCodeAsync(string labelCode, string[] includes = null)
    {
        return await _apiClient.Hub.HandlingUnit_FindByLabelCodeAsync(labelCode, includes);
    }

    public async Task<List<HandlingUnit>> GetAllAsync(HandlingUnitFilter filter = null, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.HandlingUnit_GetAllAsync(filter, includes, includeDeleted);
    }

    /// <summary>
    /// The nullable time is passed through as the hub gives it. Using it as the cutoff for
    /// GetUpdatedSinceAsync with the same filter lets a caller fetch only newer units.
    /// </summary>
    public async Task<DateTime?> GetLastUpdatedAtAsync(HandlingUnitFilter filter = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.HandlingUnit_GetLastUpdatedAtAsync(filter, includeDeleted);
    }

    public async Task<List<HandlingUnit>> GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter filter = null, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.HandlingUnit_GetUpdatedSinceAsync(dateTime, filter, includes, includeDeleted);
    }

    public async Task<List<HandlingUnit>> GetByIdsAsync(IEnumerable<Guid> ids, string[] includes = null)
    {
        return await _apiClient.Hub.HandlingUnit_GetByIdsAsync(ids, includes);
    }

    /// <summary>
    /// The whole list goes to the hub in one call, and the list the hub returns is handed back
    /// rather than the input. No event is raised for these changes.
    /// </summary>
    public async Task<List<HandlingUnit>> SyncManyAsync(List<HandlingUnit> handlingUnits)
    {
        return await _apiClient.Hub.HandlingUnit_SyncManyAsync(handlingUnits);
    }

    public HandlingUnitService(IApiClient apiClient, IEntityEventStore entityEventStore)
    {
        _apiClient = apiClient;
        _entityEventStore = entityEventStore;
    }
}
