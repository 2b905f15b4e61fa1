/*
 * Serves Series records through the shared base entity service. It adds a lookup by code that is
 * forwarded unchanged to the series repository, and the nullable result is returned as is.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class SeriesService(AppDbContext dbContext, ISeriesRepository seriesRepository,
        IEntityEventStore entityEventStore)
    : BaseDBEntityService<Series>(dbContext, seriesRepository, entityEventStore),
        ISeriesService
{
    private readonly ISeriesRepository _seriesRepository = seriesRepository;

    public async Task<Series?> FindByCodeAsync(string code, string[] includes = null)
    {
        return await _seriesRepository.FindByCodeAsync(code, includes);

    }
}
