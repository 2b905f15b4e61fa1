/*
 * Serves Lot entities by extending the shared entity service, passing it the context, lot
 * repository and event store. It adds three filtered queries, and each one awaits and returns the
 * matching lot repository call unchanged.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class LotService(
    AppDbContext dbContext,
    ILotRepository lotRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<Lot>(dbContext, lotRepository, entityEventStore), ILotService
{
    /// <summary>
    /// Keeps the ILotRepository reference for the Lot-specific queries below; the base service is
    /// given the same instance.
    /// </summary>
    private readonly ILotRepository _lotRepository = lotRepository;

    public async Task<List<Lot>> GetAllAsync(LotFilter? filter = null, string[]? includes = null)
    {
        return await _lotRepository.GetAllAsync(filter, includes);
    }

    public async Task<DateTime?> GetLastUpdatedAtAsync(LotFilter? filter = null, bool includeDeleted = false)
    {
        return await _lotRepository.GetLastUpdatedAtAsync(filter, includeDeleted);
    }

    /// <summary>
    /// All four arguments are passed through unchanged, so null filter and includes handling is
    /// left to the repository.
    /// </summary>
    public async Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
    {
        return await _lotRepository.GetUpdatedSinceAsync(dateTime, filter, includes, includeDeleted);
    }
}
