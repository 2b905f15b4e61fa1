/*
 * Serves BOM records through the shared base entity service. It adds one query that returns the
 * BOMs of a product by passing its arguments straight to the BOM repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class BOMService(AppDbContext dbContext, IBOMRepository bomRepository, IEntityEventStore entityEventStore)
    : BaseDBEntityService<BOM>(dbContext, bomRepository, entityEventStore),
        IBOMService
{
    /// <summary>
    /// The same repository instance the base class receives, typed narrowly so the product query
    /// can be called.
    /// </summary>
    private readonly IBOMRepository _bomRepository = bomRepository;

    public async Task<List<BOM>> GetByProductIdAsync(Guid productId, string[] includes = null)
    {
        return await _bomRepository.GetByProductIdAsync(productId, includes);
    }
}
