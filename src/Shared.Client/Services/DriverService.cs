/*
 * Client for drivers that mirrors the customer service. Queries forward to the Driver_ hub
 * methods, while add, update and delete go to the hub first and then announce the change on the
 * entity event store. SaveAsync chooses add or update from whether the Id is null. Bulk saving
 * differs: it returns the hub's counts without raising any event.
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
    public class DriverService : IDriverService
    {
        private readonly IApiClient _apiClient;
        /// <summary>
        /// Written to only by the add, update and delete paths.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;
        public DriverService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<Driver> FindByIdAsync(Guid id, string[] includes = null)
        {
            return await _apiClient.Hub.Driver_FindByIdAsync(id, includes);
        }

        public async Task<List<Driver>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Driver_GetAllAsync(includes, includeDeleted);
        }

        /// <summary>
        /// Unlike the customer service, there is no paging variant that takes order criteria.
        /// </summary>
        public async Task<PaginatedResult<Driver>> GetPaginatedAsync(int pageNumber, int pageSize, string search = null, string[] includes = null)
        {
            return await _apiClient.Hub.Driver_GetPaginatedAsync(pageNumber, pageSize, search, includes);
        }

        public async Task<List<Driver>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Driver_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }

        public async Task<Driver> GetFirstAsync(List<OrderCriterion<Driver>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Driver_GetFirstAsync(orderCriteria, includes);
        }

        public async Task<Driver> GetLastAsync(List<OrderCriterion<Driver>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Driver_GetLastAsync(orderCriteria, includes);
        }

        public async Task<Driver> GetNextAsync(Guid currentId, List<OrderCriterion<Driver>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Driver_GetNextAsync(currentId, orderCriteria, includes);
        }

        public async Task<Driver> GetPreviousAsync(Guid currentId, List<OrderCriterion<Driver>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Driver_GetPreviousAsync(currentId, orderCriteria, includes);
        }

        public async Task<Driver> AddAsync(Driver driver)
        {
            var resultItem = await _apiClient.Hub.Driver_AddAsync(driver);
            // Raised only after the hub call returns, with the driver the hub returned rather than
            // the argument.
            await _entityEventStore.Raise(new EntityCreatedEvent<Driver>(resultItem));
            return resultItem;
        }

        public async Task<Driver> UpdateAsync(Driver driver)
        {
            var resultItem = await _apiClient.Hub.Driver_UpdateAsync(driver);
            await _entityEventStore.Raise(new EntityUpdatedEvent<Driver>(resultItem));
            return resultItem;
        }

        public async Task<Driver> SaveAsync(Driver driver)
        {
            // Determine if we are adding or updating
            bool adding = driver.Id == null;

            // If adding, then go to Add Service
            // If updating, then got to Update Service
            if (adding)
            {
                // A null Id sends the driver through AddAsync, so the created event is still
                // raised.
                return await AddAsync(driver);
            }
            else
            {
                // Any non-null Id is treated as an existing driver and updated.
                return await UpdateAsync(driver);
            }
        }

        public async Task<bool> DeleteAsync(Driver driver)
        {
            var deleted = await _apiClient.Hub.Driver_DeleteAsync(driver);
            // Raised only when the hub reports the delete succeeded. It carries the driver that
            // was passed in, because the hub returns only a flag.
            if (deleted)
                await _entityEventStore.Raise(new EntityDeletedEvent<Driver>(driver));
            return deleted;
        }

        public async Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Driver> drivers)
        {
            // The tuple comes straight from the hub; for example, (2, 4) means two created and
            // four updated drivers. Unlike the customer service, no EntitiesChangedEvent is raised
            // here.
            return await _apiClient.Hub.Driver_SaveManyAsync(drivers);
        }
    }
}
