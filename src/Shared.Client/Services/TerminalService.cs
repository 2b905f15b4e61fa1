/*
 * Client-side gateway for terminals that forwards every call to the API hub through IApiClient.
 * Reads return the hub's result unchanged and touch no local state. Writes follow one order: await
 * the hub call, then raise a created, updated or deleted event on the entity event store, then
 * return. Because the event comes after the await, a hub call that throws never raises one.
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
    public class TerminalService : ITerminalService
    {
        private readonly IApiClient _apiClient;
        /// <summary>
        /// Receives change events after writes; none of the read methods use it.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;

        public TerminalService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<Terminal?> FindByIdAsync(Guid id, string[]? includes = null)
        {
            return await _apiClient.Hub.Terminal_FindByIdAsync(id, includes);
        }

        public async Task<Terminal> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _apiClient.Hub.Terminal_FindByCodeAsync(code, includes);
        }

        public async Task<List<Terminal>> GetByTerminalTypeCodeAsync(string terminalTypeCode, string[]? includes = null)
        {
            return await _apiClient.Hub.Terminal_GetByTerminalTypeCodeAsync(terminalTypeCode, includes);
        }

        public async Task<List<Terminal>> GetAllAsync(string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Terminal_GetAllAsync(includes, includeDeleted);
        }

        public async Task<List<Terminal>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Terminal_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }

        public async Task<PaginatedResult<Terminal>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Terminal_GetPaginatedAsync(pageNumber, pageSize, search, includes);
        }

        public async Task<Terminal?> GetFirstAsync(List<OrderCriterion<Terminal>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Terminal_GetFirstAsync(orderCriteria, includes);
        }

        public async Task<Terminal?> GetLastAsync(List<OrderCriterion<Terminal>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Terminal_GetLastAsync(orderCriteria, includes);
        }

        /// <summary>
        /// Next and previous pass the current terminal's id together with the optional ordering, so
        /// which neighbour comes back is decided by the hub under that order.
        /// </summary>
        public async Task<Terminal?> GetNextAsync(Guid currentId, List<OrderCriterion<Terminal>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Terminal_GetNextAsync(currentId, orderCriteria, includes);
        }

        public async Task<Terminal?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Terminal>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Terminal_GetPreviousAsync(currentId, orderCriteria, includes);
        }

        public async Task<Terminal> AddAsync(Terminal terminal)
        {
            // The event carries the object the hub returned, not the argument, so listeners see
            // the hub's version of the new terminal.
            var resultItem = await _apiClient.Hub.Terminal_AddAsync(terminal);
            await _entityEventStore.Raise(new EntityCreatedEvent<Terminal>(resultItem));
            return resultItem;
        }

        public async Task<Terminal> UpdateAsync(Terminal terminal)
        {
            // As in AddAsync, the event wraps the hub's returned object rather than the caller's
            // terminal.
            var resultItem = await _apiClient.Hub.Terminal_UpdateAsync(terminal);
            await _entityEventStore.Raise(new EntityUpdatedEvent<Terminal>(resultItem));
            return resultItem;
        }

        public async Task<bool> DeleteAsync(Terminal terminal)
        {
            // The hub answers a delete with a bool instead of an entity, so the event has to be
            // built from the terminal the caller passed in.
            var deleted = await _apiClient.Hub.Terminal_DeleteAsync(terminal);
            // A false result raises no event, so listeners hear only of deletions the hub reported
            // as done.
            if (deleted)
                await _entityEventStore.Raise(new EntityDeletedEvent<Terminal>(terminal));
            return deleted;
        }
    }
}
