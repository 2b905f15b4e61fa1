/*
 * Wraps the hub's calls for egg grader production system mappings. Queries pass straight through,
 * while add, update and delete first await the hub and then publish an entity event to the shared
 * event store. Because each event is raised only after the hub call returns, a hub call that
 * throws raises no event, and listeners hear only of changes the server accepted.
 */
using Shared.Client.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class EggGraderProductionSystemMappingService : IEggGraderProductionSystemMappingService
{
    private readonly IApiClient _apiClient;
    /// <summary>
    /// Event store supplied by the constructor; each write method below raises its created, updated
    /// or deleted event here after the hub call.
    /// </summary>
    private IEntityEventStore _entityEventStore;

    public async Task<List<EggGraderProductionSystemMapping>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggGraderProductionSystemMapping_GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// The cutoff is forwarded unchanged, and the hub decides which mappings count as changed since
    /// dateTime.
    /// </summary>
    public async Task<List<EggGraderProductionSystemMapping>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggGraderProductionSystemMapping_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<EggGraderProductionSystemMapping> FindByIdAsync(Guid id, string[] includes = null)
    {
        return await _apiClient.Hub.EggGraderProductionSystemMapping_FindByIdAsync(id, includes);
    }

    public async Task<List<EggGraderProductionSystemMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[] includes = null)
    {
        return await _apiClient.Hub.EggGraderProductionSystemMapping_GetByEggGraderIdAsync(eggGraderId, includes);
    }

    public EggGraderProductionSystemMappingService(IApiClient apiClient, IEntityEventStore entityEventStore)
    {
        _apiClient = apiClient;
        _entityEventStore = entityEventStore;
    }

    public async Task<EggGraderProductionSystemMapping> AddAsync(EggGraderProductionSystemMapping eggGraderProductionSystemMapping)
    {
        var result = await _apiClient.Hub.EggGraderProductionSystemMapping_AddAsync(eggGraderProductionSystemMapping);
        // The created event carries result, the object the hub returned, rather than the argument
        // passed in.
        await _entityEventStore.Raise(new EntityCreatedEvent<EggGraderProductionSystemMapping>(result));
        return result;
    }

    public async Task<EggGraderProductionSystemMapping> UpdateAsync(EggGraderProductionSystemMapping eggGraderProductionSystemMapping)
    {
        var result = await _apiClient.Hub.EggGraderProductionSystemMapping_UpdateAsync(eggGraderProductionSystemMapping);
        await _entityEventStore.Raise(new EntityUpdatedEvent<EggGraderProductionSystemMapping>(result));
        return result;
    }

    public async Task<bool> DeleteAsync(EggGraderProductionSystemMapping eggGraderProductionSystemMapping)
    {
        var result = await _apiClient.Hub.EggGraderProductionSystemMapping_DeleteAsync(eggGraderProductionSystemMapping);
        // The deleted event is raised only when the hub returns true; on false the method returns
        // without notifying anyone. The event carries the caller's object because the hub returns
        // only a bool.
        if (result)
            await _entityEventStore.Raise(new EntityDeletedEvent<EggGraderProductionSystemMapping>(eggGraderProductionSystemMapping));
        return result;
    }
}
