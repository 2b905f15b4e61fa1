/*
 * Provides ProductHandlingUnitTypeMapping entities through the shared base entity service and its
 * service interface. It adds one query that forwards a filter, includes and a deleted-row flag to
 * the mapping repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class ProductHandlingUnitTypeMappingService(
    AppDbContext dbContext,
    IProductHandlingUnitTypeMappingRepository repository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<ProductHandlingUnitTypeMapping>(dbContext, repository, entityEventStore),
        IProductHandlingUnitTypeMappingService
{
    /// <summary>
    /// Holds the same instance the base service receives, with its specific type kept for the query
    /// below.
    /// </summary>
    private readonly IProductHandlingUnitTypeMappingRepository _productHandlingUnitTypeMappingRepository = repository;

    public async Task<List<ProductHandlingUnitTypeMapping>> GetAllAsync(
        ProductHandlingUnitTypeMappingFilter? filter = null,
        string[]? includes = null, bool includeDeleted = false)
    {
        return await _productHandlingUnitTypeMappingRepository.GetAllAsync(filter, includes, includeDeleted);
    }
}
