/*
 * Client-side gateway for UOM records that forwards each call to the API hub. Lookups pass their
 * arguments straight through and return the hub's result. Add and update raise an event built from
 * the hub's returned object once the call completes, and delete raises one only when the hub
 * reports success. GetSystemBaseUnitAsync is the one method that does work locally, on top of
 * GetAllAsync.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    public class UOMService : IUOMService
    {
        private readonly IApiClient _apiClient;
        private readonly IEntityEventStore _entityEventStore;

        public UOMService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<UOM?> FindByIdAsync(Guid id, string[]? includes = null)
        {
            return await _apiClient.Hub.UOM_FindByIdAsync(id, includes);
        }

        public async Task<List<UOM>> GetAllAsync(string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.UOM_GetAllAsync(includes, includeDeleted);
        }

        public async Task<List<UOM>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.UOM_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }

        public async Task<PaginatedResult<UOM>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
        {
            return await _apiClient.Hub.UOM_GetPaginatedAsync(pageNumber, pageSize, search, includes);
        }

        public async Task<UOM?> GetFirstAsync(List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.UOM_GetFirstAsync(orderCriteria, includes);
        }

        public async Task<UOM?> GetLastAsync(List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.UOM_GetLastAsync(orderCriteria, includes);
        }

        public async Task<UOM?> GetNextAsync(Guid currentId, List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.UOM_GetNextAsync(currentId, orderCriteria, includes);
        }

        public async Task<UOM?> GetPreviousAsync(Guid currentId, List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.UOM_GetPreviousAsync(currentId, orderCriteria, includes);
        }

        public async Task<UOM> AddAsync(UOM uom)
        {
            // Awaiting first means a throwing hub call skips the event, so the store never hears
            // of a UOM whose add call threw.
            var resultItem = await _apiClient.Hub.UOM_AddAsync(uom);
            await _entityEventStore.Raise(new EntityCreatedEvent<UOM>(resultItem));
            return resultItem;
        }

        public async Task<UOM> UpdateAsync(UOM uom)
        {
            var resultItem = await _apiClient.Hub.UOM_UpdateAsync(uom);
            await _entityEventStore.Raise(new EntityUpdatedEvent<UOM>(resultItem));
            return resultItem;
        }

        public async Task<bool> DeleteAsync(UOM uom)
        {
            var deleted = await _apiClient.Hub.UOM_DeleteAsync(uom);
            // Built from the caller's uom because the hub returns only a bool; a false result
            // raises nothing.
            if (deleted)
                await _entityEventStore.Raise(new EntityDeletedEvent<UOM>(uom));
            return deleted;
        }

        public async Task<UOM?> GetSystemBaseUnitAsync(string[]? includes = null)
        {
            // Calls GetAllAsync with includeDeleted left at false and the given includes, so the
            // search below runs over that list on the client, not in the hub.
            var uoms = await GetAllAsync(includes);
            // Returns the first flagged UOM in the hub's list order, so with two flagged the
            // earlier one wins; with none, or an empty list, the result is null.
            return uoms.FirstOrDefault(u => u.IsSystemBaseUnit);
        }
    }
}
