/*
 * Fetches every egg grade from the server through the API client's hub. The include paths and
 * deleted flag are passed through unchanged, and the service keeps no state beyond that client.
 */
using Shared.Client.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class EggGradeService
{
    private readonly IApiClient _apiClient;
    
    public async Task<List<EggGrade>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
    {
        return await _apiClient.Hub.EggGrade_GetAllAsync(includes, includeDeleted);
    }

    public EggGradeService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }
}
