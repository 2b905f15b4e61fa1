/*
 * Client-side gateway for vehicles that forwards every call to the API hub. Reads, including the
 * lookup by license plate, return the hub's result untouched. Single writes raise a created,
 * updated or deleted event on the entity event store after the hub call finishes, while
 * SaveManyAsync raises one aggregate event for a whole batch. Awaiting the hub before raising
 * keeps any event from going out for a write whose call threw.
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
    public class VehicleService : IVehicleService
    {
        private readonly IApiClient _apiClient;
        private readonly IEntityEventStore _entityEventStore;

        public VehicleService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<Vehicle?> FindByIdAsync(Guid id, string[]? includes = null)
        {
            return await _apiClient.Hub.Vehicle_FindByIdAsync(id, includes);
        }

        public async Task<Vehicle> FindByLicensePlateAsync(string licensePlate, string[]? includes = null)
        {
            return await _apiClient.Hub.Vehicle_FindByLicensePlateAsync(licensePlate, includes);
        }

        public async Task<List<Vehicle>> GetAllAsync(string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Vehicle_GetAllAsync(includes, includeDeleted);
        }

        public async Task<List<Vehicle>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Vehicle_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }

        public async Task<PaginatedResult<Vehicle>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Vehicle_GetPaginatedAsync(pageNumber, pageSize, search, includes);
        }

        public async Task<Vehicle?> GetFirstAsync(List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Vehicle_GetFirstAsync(orderCriteria, includes);
        }

        public async Task<Vehicle?> GetLastAsync(List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Vehicle_GetLastAsync(orderCriteria, includes);
        }

        public async Task<Vehicle?> GetNextAsync(Guid currentId, List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Vehicle_GetNextAsync(currentId, orderCriteria, includes);
        }

        public async Task<Vehicle?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Vehicle_GetPreviousAsync(currentId, orderCriteria, includes);
        }

        public async Task<Vehicle> AddAsync(Vehicle vehicle)
        {
            var resultItem = await _apiClient.Hub.Vehicle_AddAsync(vehicle);
            // The event wraps the vehicle the hub returned rather than the argument.
            await _entityEventStore.Raise(new EntityCreatedEvent<Vehicle>(resultItem));
            return resultItem;
        }

        public async Task<Vehicle> UpdateAsync(Vehicle vehicle)
        {
            var resultItem = await _apiClient.Hub.Vehicle_UpdateAsync(vehicle);
            await _entityEventStore.Raise(new EntityUpdatedEvent<Vehicle>(resultItem));
            return resultItem;
        }

        public async Task<bool> DeleteAsync(Vehicle vehicle)
        {
            var deleted = await _apiClient.Hub.Vehicle_DeleteAsync(vehicle);
            // Raised only on a true result, using the caller's vehicle because the hub returns
            // just a bool.
            if (deleted)
                await _entityEventStore.Raise(new EntityDeletedEvent<Vehicle>(vehicle));
            return deleted;
        }

        /// <summary>
        /// Saves a batch in one hub call and returns the two counts the hub reports, created first
        /// and updated second.
        /// </summary>
        public async Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Vehicle> vehicles)
        {
            var result = await _apiClient.Hub.Vehicle_SaveManyAsync(vehicles);
            // A single EntitiesChangedEvent carries both counts instead of one event per vehicle,
            // and it is raised without a check, so a batch with nothing created or updated still
            // produces an event. Example: a hub result of (2, 5) raises the event with 2 and 5,
            // then returns (2, 5).
            await _entityEventStore.Raise(new EntitiesChangedEvent<Vehicle>(result.Item1, result.Item2));
            return result;
        }
    }
}
