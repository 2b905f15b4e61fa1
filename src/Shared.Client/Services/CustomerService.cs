/*
 * Client-side customer access that forwards every query and write to the matching Customer_ method
 * on the API client's hub and returns the hub's result unchanged. Writes go to the hub first and
 * announce the change on the entity event store only after that call returns, so a hub call that
 * throws raises no event. SaveAsync picks between AddAsync and UpdateAsync from the Id.
 * GetPaginated2Async is the one query that reshapes its arguments before sending them.
 */
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Events;
using Shared.Interfaces;

namespace Shared.Client.Services
{

    public class CustomerService : ICustomerService
    {
        private readonly IApiClient _apiClient;
        /// <summary>
        /// Receives created, updated, deleted and bulk-changed events after successful hub writes;
        /// no read method touches it.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;

        public CustomerService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<Customer> FindByIdAsync(Guid id, string[] includes = null)
        {
            return await _apiClient.Hub.Customer_FindByIdAsync(id, includes);
        }

        public async Task<Customer> FindByCodeAsync(string code, string[] includes = null)
        {
            return await _apiClient.Hub.Customer_FindByCodeAsync(code, includes);
        }

        public async Task<Customer> FindByVatNumberAsync(string vatNumber, string[] includes = null)
        {
            return await _apiClient.Hub.Customer_FindByVatNumberAsync(vatNumber, includes);
        }

        public async Task<List<Customer>> GetUpdatedSinceAsync(DateTime dateTime, string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Customer_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }

        public async Task<List<Customer>> GetAllAsync(string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Customer_GetAllAsync(includes, includeDeleted);
        }

        public async Task<PaginatedResult<Customer>> GetPaginatedAsync(int pageNumber, int pageSize, string search = null, string[] includes = null)
        {
            return await _apiClient.Hub.Customer_GetPaginatedAsync(pageNumber, pageSize, search, includes);
        }

        public async Task<PaginatedResult<Customer>> GetPaginated2Async(int pageNumber, int pageSize, string search = null, List<OrderCriterion<Customer>> orderCriteria = null, string[] includes = null)
        {
            // Each typed order criterion is mapped to a SerializableOrderCriterion before the hub
            // call. A null list stays null rather than becoming an empty list, so the hub receives
            // no ordering at all.
            var serializableOrderCriteria = orderCriteria == null ? null
                : orderCriteria.Select(oc => SerializableOrderCriterion.FromOrderCriterion(oc)).ToList();

            return await _apiClient.Hub.Customer_GetPaginated2Async(pageNumber, pageSize, search, serializableOrderCriteria, includes);
        }

        public async Task<Customer> GetFirstAsync(List<OrderCriterion<Customer>> orderCriteria = null, string[] includes = null)
        {
            // Unlike GetPaginated2Async, the criteria go to the hub as the typed list, without
            // conversion.
            return await _apiClient.Hub.Customer_GetFirstAsync(orderCriteria, includes);
        }

        public async Task<Customer> GetLastAsync(List<OrderCriterion<Customer>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Customer_GetLastAsync(orderCriteria, includes);
        }

        public async Task<Customer> GetNextAsync(Guid currentId, List<OrderCriterion<Customer>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Customer_GetNextAsync(currentId, orderCriteria, includes);
        }

        public async Task<Customer> GetPreviousAsync(Guid currentId, List<OrderCriterion<Customer>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Customer_GetPreviousAsync(currentId, orderCriteria, includes);
        }

        public async Task<Customer> AddAsync(Customer customer)
        {
            var resultItem = await _apiClient.Hub.Customer_AddAsync(customer);
            // The event carries the customer the hub returned rather than the argument, so
            // listeners see whatever the server sent back.
            await _entityEventStore.Raise(new EntityCreatedEvent<Customer>(resultItem));
            return resultItem;
        }

        public async Task<Customer> UpdateAsync(Customer customer)
        {
            var resultItem = await _apiClient.Hub.Customer_UpdateAsync(customer);
            await _entityEventStore.Raise(new EntityUpdatedEvent<Customer>(resultItem));
            return resultItem;
        }

        public async Task<Customer> SaveAsync(Customer customer)
        {
            // Determine if we are adding or updating
            bool adding = customer.Id == null;

            // If adding, then go to Add Service
            // If updating, then got to Update Service
            if (adding)
            {
                // Routing through AddAsync rather than calling the hub directly means the created
                // event is still raised.
                return await AddAsync(customer);
            }
            else
            {
                // Any non-null Id is sent as an update, whether or not the server knows that Id.
                return await UpdateAsync(customer);
            }
        }

        public async Task<bool> DeleteAsync(Customer customer)
        {
            var deleted = await _apiClient.Hub.Customer_DeleteAsync(customer);
            // The deleted event is raised only when the hub reports true. It carries the customer
            // that was passed in, because the hub returns only a flag.
            if (deleted)
                await _entityEventStore.Raise(new EntityDeletedEvent<Customer>(customer));
            return deleted;
        }

        public async Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Customer> customers)
        {
            var result = await _apiClient.Hub.Customer_SaveManyAsync(customers);
            // One bulk event carries both counts instead of one event per customer. For example, 3
            // new and 5 changed customers give (3, 5).
            await _entityEventStore.Raise(new EntitiesChangedEvent<Customer>(result.Item1, result.Item2));
            return result;
        }
    }
}
