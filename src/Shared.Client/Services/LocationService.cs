/*
 * Client for locations over the API hub. It offers by-id, filtered, changed-since and paged reads,
 * ordered navigation (first, last, next, previous) and writes. Add, update and delete await the
 * hub before raising a created, updated or deleted event on the entity event store, so a failing
 * call raises nothing. SaveAsync picks add or update from whether the location already has an Id.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Filters;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class LocationService : ILocationService
{
    private readonly IApiClient _apiClient;
    private readonly IEntityEventStore _entityEventStore;

    public async Task<Location> FindByIdAsync(Guid id, string[] includes = null)
    {
        return await _apiClient.Hub.Location_FindByIdAsync(id, includes);
    }

    public async Task<List<Location>> GetAllAsync(LocationFilter filter = null, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.Location_GetAllAsync(filter, includes, includeDeleted);
    }

    public async Task<List<Location>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.Location_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Unlike the other paged reads, this one also takes a LocationFilter, which is forwarded
    /// together with the search text. The paging arguments are not validated here.
    /// </summary>
    public async Task<PaginatedResult<Location>> GetPaginatedAsync(int pageNumber, int pageSize, string search = null, LocationFilter filter = null, string[] includes = null)
    {
        return await _apiClient.Hub.Location_GetPaginatedAsync(pageNumber, pageSize, search, filter, includes);
    }

    /// <summary>
    /// With null criteria, the hub decides which location is first or last.
    /// </summary>
    public async Task<Location> GetFirstAsync(List<OrderCriterion<Location>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.Location_GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Location> GetLastAsync(List<OrderCriterion<Location>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.Location_GetLastAsync(orderCriteria, includes);
    }

    /// <summary>
    /// currentId is the location to step from. The same criteria should be passed on each step to
    /// walk one consistent order.
    /// </summary>
    public async Task<Location> GetNextAsync(Guid currentId, List<OrderCriterion<Location>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.Location_GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Location> GetPreviousAsync(Guid currentId, List<OrderCriterion<Location>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.Location_GetPreviousAsync(currentId, orderCriteria, includes);
    }

    public LocationService(IApiClient apiClient, IEntityEventStore entityEventStore)
    {
        _apiClient = apiClient;
        _entityEventStore = entityEventStore;
    }

    public async Task<Location> AddAsync(Location location)
    {
        var newLocation = await _apiClient.Hub.Location_AddAsync(location);
        await _entityEventStore.Raise(new EntityCreatedEvent<Location>(newLocation));
        return newLocation;
    }

    public async Task<Location> UpdateAsync(Location location)
    {
        var updatedLocation = await _apiClient.Hub.Location_UpdateAsync(location);
        await _entityEventStore.Raise(new EntityUpdatedEvent<Location>(updatedLocation));
        return updatedLocation;
    }

    /// <summary>
    /// A location whose Id has a value is updated and one with a null Id is added, so the caller
    /// gets the hub's returned object and the matching event fires.
    /// </summary>
    public async Task<Location> SaveAsync(Location location)
    {
        if (location.Id.HasValue)
        {
            return await UpdateAsync(location);
        }
        else
        {
            return await AddAsync(location);
        }
    }
    
    public async Task<bool> DeleteAsync(Location location)
    {
        // The deleted event is raised only on a true result, using the caller's location because
        // the hub returns just a bool.
        var result = await _apiClient.Hub.Location_DeleteAsync(location);
        if (result)
            await _entityEventStore.Raise(new EntityDeletedEvent<Location>(location));
        return result;
    }
}
