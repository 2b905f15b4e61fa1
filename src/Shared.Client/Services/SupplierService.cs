/*
 * Supplier access through the Supplier_ hub methods: lookups by id or code, lists, filtered
 * paging, ordered navigation, and writes. After each write that succeeds, an event goes to the
 * shared IEntityEventStore. Add, update and a confirmed delete raise a single-entity event; a
 * batch save raises one list-level EntitiesChangedEvent. A hub call that throws leaves no event
 * raised.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    public class SupplierService : ISupplierService
    {
        private readonly IApiClient _apiClient;
        /// <summary>
        /// Only the writes use this; reads raise nothing.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;

        public SupplierService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<Supplier?> FindByIdAsync(Guid id, string[]? includes = null)
        {
            return await _apiClient.Hub.Supplier_FindByIdAsync(id, includes);
        }

        /// <summary>
        /// The nullable result from the hub is passed on as is.
        /// </summary>
        public async Task<Supplier?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _apiClient.Hub.Supplier_FindByCodeAsync(code, includes);
        }

        public async Task<List<Supplier>> GetAllAsync(string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Supplier_GetAllAsync(includes, includeDeleted);
        }

        public async Task<List<Supplier>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Supplier_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }

        /// <summary>
        /// Takes both a free-text search and a SupplierFilter; either may be null and is passed to
        /// the hub unchanged.
        /// </summary>
        public async Task<PaginatedResult<Supplier>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, SupplierFilter? filter = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Supplier_GetPaginatedAsync(pageNumber, pageSize, search, filter, includes);
        }

        public async Task<Supplier?> GetFirstAsync(List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Supplier_GetFirstAsync(orderCriteria, includes);
        }

        public async Task<Supplier?> GetLastAsync(List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Supplier_GetLastAsync(orderCriteria, includes);
        }

        /// <summary>
        /// Steps from currentId in the order given by orderCriteria.
        /// </summary>
        public async Task<Supplier?> GetNextAsync(Guid currentId, List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Supplier_GetNextAsync(currentId, orderCriteria, includes);
        }

        public async Task<Supplier?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Supplier_GetPreviousAsync(currentId, orderCriteria, includes);
        }

        public async Task<Supplier> AddAsync(Supplier supplier)
        {
            // Listeners receive the supplier returned by the hub, not the one passed in.
            var resultItem = await _apiClient.Hub.Supplier_AddAsync(supplier);
            await _entityEventStore.Raise(new EntityCreatedEvent<Supplier>(resultItem));
            return resultItem;
        }

        public async Task<Supplier> UpdateAsync(Supplier supplier)
        {
            var resultItem = await _apiClient.Hub.Supplier_UpdateAsync(supplier);
            await _entityEventStore.Raise(new EntityUpdatedEvent<Supplier>(resultItem));
            return resultItem;
        }

        public async Task<bool> DeleteAsync(Supplier supplier)
        {
            // The caller's supplier is raised, since the hub answers only true or false; on false
            // nothing is raised.
            var deleted = await _apiClient.Hub.Supplier_DeleteAsync(supplier);
            if (deleted)
                await _entityEventStore.Raise(new EntityDeletedEvent<Supplier>(supplier));
            return deleted;
        }

        public async Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Supplier> suppliers)
        {
            // Item1 counts created suppliers and Item2 updated ones. For example, a result of (0,
            // 4) raises EntitiesChangedEvent<Supplier>(0, 4), with no per-supplier events and no
            // deleted count.
            var result = await _apiClient.Hub.Supplier_SaveManyAsync(suppliers);
            await _entityEventStore.Raise(new EntitiesChangedEvent<Supplier>(result.Item1, result.Item2));
            // The hub's tuple goes back to the caller unchanged.
            return result;
        }
    }
}
