/*
 * Entity service for HandlingUnit that forwards label-code lookup, listing, last-update time and
 * changed-since queries to the handling unit repository, without changing arguments or results.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class HandlingUnitService(
        AppDbContext dbContext,
        IHandlingUnitRepository handlingUnitRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<HandlingUnit>(dbContext, handlingUnitRepository, entityEventStore),
            IHandlingUnitService
    {
        /// <summary>
        /// The same instance as the base repository, typed as IHandlingUnitRepository to reach
        /// these extra queries.
        /// </summary>
        private readonly IHandlingUnitRepository _handlingUnitRepository = handlingUnitRepository;

        public async Task<HandlingUnit?> FindByLabelCodeAsync(string labelCode, string[]? includes = null)
        {
            return await _handlingUnitRepository.FindByLabelCodeAsync(labelCode, includes);
        }

        public async Task<List<HandlingUnit>> GetAllAsync(HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            // When backed by DBHandlingUnitRepository, the list is untracked and ordered by label
            // code, and includeDeleted lifts the context's global query filters.
            return await _handlingUnitRepository.GetAllAsync(filter, includes, includeDeleted);
        }

        public async Task<DateTime?> GetLastUpdatedAtAsync(HandlingUnitFilter? filter = null, bool includeDeleted = false)
        {
            // This pairs with GetUpdatedSinceAsync for incremental reads; with
            // DBHandlingUnitRepository the since comparison is inclusive, so rows at exactly the
            // returned time come back again.
            return await _handlingUnitRepository.GetLastUpdatedAtAsync(filter, includeDeleted);
        }

        public async Task<List<HandlingUnit>> GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _handlingUnitRepository.GetUpdatedSinceAsync(dateTime, filter, includes, includeDeleted);
        }
    }
}
