/*
 * Client-side access to egg graders over the API hub, offering full, paged, changed-since and
 * by-id reads plus add, update and delete. Each write awaits the hub first and then raises a
 * created, updated or deleted event on the entity event store, so subscribers react only after the
 * server call has finished.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class EggGraderService : IEggGraderService
{
    private readonly IApiClient _apiClient;
    private readonly IEntityEventStore _entityEventStore;

    public async Task<List<EggGrader>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggGrader_GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// pageNumber, pageSize and the optional search text are not validated here. The paging rules
    /// and the contents of PaginatedResult come from the hub.
    /// </summary>
    public async Task<PaginatedResult<EggGrader>> GetPaginatedAsync(int pageNumber, int pageSize, string search = null, string[] includes = null)
    {
        return await _apiClient.Hub.EggGrader_GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<List<EggGrader>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggGrader_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<EggGrader> FindByIdAsync(Guid id, string[] includes = null)
    {
        return await _apiClient.Hub.EggGrader_FindByIdAsync(id, includes);
    }

    public EggGraderService(IApiClient apiClient, IEntityEventStore entityEventStore)
    {
        _apiClient = apiClient;
        _entityEventStore = entityEventStore;
    }

    public async Task<EggGrader> AddAsync(EggGrader eggGrader)
    {
        var newEggGrader = await _apiClient.Hub.EggGrader_AddAsync(eggGrader);
        // Raising the event after the await means a failed add throws before any listener is told.
        await _entityEventStore.Raise(new EntityCreatedEvent<EggGrader>(newEggGrader));
        return newEggGrader;
    }

    public async Task<EggGrader> UpdateAsync(EggGrader eggGrader)
    {
        var updatedEggGrader = await _apiClient.Hub.EggGrader_UpdateAsync(eggGrader);
        await _entityEventStore.Raise(new EntityUpdatedEvent<EggGrader>(updatedEggGrader));
        return updatedEggGrader;
    }

    public async Task<bool> DeleteAsync(EggGrader eggGrader)
    {
        var result = await _apiClient.Hub.EggGrader_DeleteAsync(eggGrader);
        // No event is raised when the hub returns false, so listeners only learn of deletions the
        // hub confirmed.
        if (result)
            await _entityEventStore.Raise(new EntityDeletedEvent<EggGrader>(eggGrader));
        return result;
    }
}
