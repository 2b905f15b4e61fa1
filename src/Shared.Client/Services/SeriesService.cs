/*
 * Series access through the Series_ hub methods: find by id or code, full and incremental lists,
 * paging, and first/last/next/previous navigation. Add, update and delete raise a single-entity
 * event on IEntityEventStore once the hub call returns. There is no batch save here, so no
 * EntitiesChangedEvent is raised locally.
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
    public class SeriesService : ISeriesService
    {
        private readonly IApiClient _apiClient;
        /// <summary>
        /// Only the three writing methods use this.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;

        public SeriesService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<Series?> FindByIdAsync(Guid id, string[]? includes = null)
        {
            return await _apiClient.Hub.Series_FindByIdAsync(id, includes);
        }

        /// <summary>
        /// The nullable result from the hub is passed on as is.
        /// </summary>
        public async Task<Series?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _apiClient.Hub.Series_FindByCodeAsync(code, includes);
        }

        public async Task<List<Series>> GetAllAsync(string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Series_GetAllAsync(includes, includeDeleted);
        }

        public async Task<List<Series>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Series_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }

        /// <summary>
        /// Paging takes a search string but, unlike ProductService and SupplierService, no filter
        /// object.
        /// </summary>
        public async Task<PaginatedResult<Series>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Series_GetPaginatedAsync(pageNumber, pageSize, search, includes);
        }

        public async Task<Series?> GetFirstAsync(List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Series_GetFirstAsync(orderCriteria, includes);
        }

        public async Task<Series?> GetLastAsync(List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Series_GetLastAsync(orderCriteria, includes);
        }

        /// <summary>
        /// currentId names the series to step from; a null orderCriteria leaves the ordering to the
        /// hub.
        /// </summary>
        public async Task<Series?> GetNextAsync(Guid currentId, List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Series_GetNextAsync(currentId, orderCriteria, includes);
        }

        public async Task<Series?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Series_GetPreviousAsync(currentId, orderCriteria, includes);
        }

        public async Task<Series> AddAsync(Series series)
        {
            // The created event carries the series the hub returned rather than the argument.
            var resultItem = await _apiClient.Hub.Series_AddAsync(series);
            await _entityEventStore.Raise(new EntityCreatedEvent<Series>(resultItem));
            return resultItem;
        }

        public async Task<Series> UpdateAsync(Series series)
        {
            // The same holds for updates: listeners get the hub's copy.
            var resultItem = await _apiClient.Hub.Series_UpdateAsync(series);
            await _entityEventStore.Raise(new EntityUpdatedEvent<Series>(resultItem));
            return resultItem;
        }

        public async Task<bool> DeleteAsync(Series series)
        {
            // Nothing is raised when the hub returns false, so listeners see only deletions the
            // hub confirmed.
            var deleted = await _apiClient.Hub.Series_DeleteAsync(series);
            if (deleted)
                await _entityEventStore.Raise(new EntityDeletedEvent<Series>(series));
            return deleted;
        }
    }
}
