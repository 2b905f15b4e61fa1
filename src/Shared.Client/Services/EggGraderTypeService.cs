/*
 * Read-only access to egg grader types through the API hub. Callers can fetch all of them, those
 * changed since a given time, or one by id, and each call forwards its arguments unchanged and
 * awaits the result.
 */
using Shared.Client.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class EggGraderTypeService : IEggGraderTypeService
{
    private readonly IApiClient _apiClient;
    private IEntityEventStore _entityEventStore;

    public EggGraderTypeService(IApiClient apiClient, IEntityEventStore entityEventStore)
    {
        _apiClient = apiClient;
        _entityEventStore = entityEventStore;
    }

    public async Task<List<EggGraderType>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggGraderType_GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<EggGraderType>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggGraderType_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Whatever the hub returns for an unknown id is passed back as is, since this method adds no
    /// null check or exception of its own.
    /// </summary>
    public async Task<EggGraderType> FindByIdAsync(Guid id, string[] includes = null)
    {
        return await _apiClient.Hub.EggGraderType_FindByIdAsync(id, includes);
    }
}
