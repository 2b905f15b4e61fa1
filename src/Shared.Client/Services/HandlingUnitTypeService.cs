/*
 * Client for handling unit types over the API hub. It offers full, paged, changed-since and by-id
 * reads, ordered navigation through first, last, next and previous, and writes. Add, update and
 * delete each await the hub before raising a created, updated or deleted event on the entity event
 * store. SaveAsync routes to add or update depending on whether the type already has an Id.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class HandlingUnitTypeService : IHandlingUnitTypeService
{
    private readonly IApiClient _apiClient;
    private readonly IEntityEventStore _entityEventStore;

    public async Task<List<HandlingUnitType>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.HandlingUnitType_GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// includeProperties is forwarded in the include-paths position, so it plays the same role as
    /// includes in the other reads. pageNumber and pageSize are not checked here.
    /// </summary>
    public async Task<PaginatedResult<HandlingUnitType>> GetPaginatedAsync(int pageNumber, int pageSize, string search = null, string[] includeProperties = null)
    {
        return await _apiClient.Hub.HandlingUnitType_GetPaginatedAsync(pageNumber, pageSize, search, includeProperties);
    }

    public async Task<List<HandlingUnitType>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.HandlingUnitType_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<HandlingUnitType> FindByIdAsync(Guid id, string[] includes = null)
    {
        return await _apiClient.Hub.HandlingUnitType_FindByIdAsync(id, includes);
    }

    /// <summary>
    /// A null criteria list leaves the ordering, and so which type counts as first or last, to the
    /// hub.
    /// </summary>
    public async Task<HandlingUnitType> GetFirstAsync(List<OrderCriterion<HandlingUnitType>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.HandlingUnitType_GetFirstAsync(orderCriteria, includes);
    }

    public async Task<HandlingUnitType> GetLastAsync(List<OrderCriterion<HandlingUnitType>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.HandlingUnitType_GetLastAsync(orderCriteria, includes);
    }

    /// <summary>
    /// Next and previous step from currentId under the given criteria. Passing the same list used
    /// for first and last keeps a browse sequence consistent.
    /// </summary>
    public async Task<HandlingUnitType> GetNextAsync(Guid currentId, List<OrderCriterion<HandlingUnitType>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.HandlingUnitType_GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<HandlingUnitType> GetPreviousAsync(Guid currentId, List<OrderCriterion<HandlingUnitType>> orderCriteria = null, string[] includes = null)
    {
        return await _apiClient.Hub.HandlingUnitType_GetPreviousAsync(currentId, orderCriteria, includes);
    }

    public HandlingUnitTypeService(IApiClient apiClient, IEntityEventStore entityEventStore)
    {
        _apiClient = apiClient;
        _entityEventStore = entityEventStore;
    }

    public async Task<HandlingUnitType> AddAsync(HandlingUnitType handlingUnitType)
    {
        var newHandlingUnitType = await _apiClient.Hub.HandlingUnitType_AddAsync(handlingUnitType);
        // The created event carries the hub's returned type, not the argument passed in.
        await _entityEventStore.Raise(new EntityCreatedEvent<HandlingUnitType>(newHandlingUnitType));
        return newHandlingUnitType;
    }

    public async Task<HandlingUnitType> UpdateAsync(HandlingUnitType handlingUnitType)
    {
        var updatedHandlingUnitType = await _apiClient.Hub.HandlingUnitType_UpdateAsync(handlingUnitType);
        await _entityEventStore.Raise(new EntityUpdatedEvent<HandlingUnitType>(updatedHandlingUnitType));
        return updatedHandlingUnitType;
    }

    /// <summary>
    /// A type with an Id goes to UpdateAsync and one without goes to AddAsync. A new type with a
    /// null Id is therefore added, and the created event fires.
    /// </summary>
    public async Task<HandlingUnitType> SaveAsync(HandlingUnitType handlingUnitType)
    {
        if (handlingUnitType.Id.HasValue)
        {
            return await UpdateAsync(handlingUnitType);
        }
        else
        {
            return await AddAsync(handlingUnitType);
        }
    }
    
    public async Task<bool> DeleteAsync(HandlingUnitType handlingUnitType)
    {
        var result = await _apiClient.Hub.HandlingUnitType_DeleteAsync(handlingUnitType);
        // The deleted event fires only when the hub returns true, and it carries the caller's
        // object.
        if (result)
            await _entityEventStore.Raise(new EntityDeletedEvent<HandlingUnitType>(handlingUnitType));
        return result;
    }
}
