/*
 * Client-side product access: every method forwards its arguments to the matching Product_ hub
 * method on IApiClient.Hub and returns the hub's result. Lookups and navigation only read. The
 * writing methods raise an event on the shared IEntityEventStore once the hub call returns, so
 * listeners on this client learn of the change. A hub call that throws raises nothing.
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
    public class ProductService : IProductService
    {
        private readonly IApiClient _apiClient;
        /// <summary>
        /// Only the writing methods below use this; reads never raise events.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;

        public ProductService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<Product?> FindByIdAsync(Guid id, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_FindByIdAsync(id, includes);
        }

        /// <summary>
        /// The return type here is non-nullable, while FindByIdAsync's is nullable; the value is
        /// passed on from the hub unchecked.
        /// </summary>
        public async Task<Product> FindByReferenceAsync(string reference, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_FindByReferenceAsync(reference, includes);
        }

        public async Task<Product> FindByBarcodeAsync(string barcode, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_FindByBarcodeAsync(barcode, includes);
        }

        public async Task<Product> FindBySupplierReferenceAsync(Guid supplierId, string reference, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_FindBySupplierReferenceAsync(supplierId, reference, includes);
        }

        public async Task<Product> FindBySupplierGTINAsync(Guid supplierId, string gtin, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_FindBySupplierGTINAsync(supplierId, gtin, includes);
        }

        public async Task<List<Product>> GetAllAsync(ProductFilter? filter = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_GetAllAsync(filter, includes);
        }

        public async Task<List<Product>> GetOfTypeAsync(Guid productTypeId, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_GetOfTypeAsync(productTypeId, includes);
        }

        public async Task<List<Product>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Product_GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }

        /// <summary>
        /// The caller's includeProperties go to the hub in the includes position. pageNumber and
        /// pageSize are passed on without range checks.
        /// </summary>
        public async Task<PaginatedResult<Product>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, ProductFilter? filter = null, string[]? includeProperties = null)
        {
            return await _apiClient.Hub.Product_GetPaginatedAsync(pageNumber, pageSize, search, filter, includeProperties);
        }

        public async Task<Product?> GetFirstAsync(List<OrderCriterion<Product>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_GetFirstAsync(orderCriteria, includes);
        }

        public async Task<Product?> GetLastAsync(List<OrderCriterion<Product>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_GetLastAsync(orderCriteria, includes);
        }

        /// <summary>
        /// Steps from currentId under the given ordering; with a null orderCriteria, the ordering
        /// is left to the hub.
        /// </summary>
        public async Task<Product?> GetNextAsync(Guid currentId, List<OrderCriterion<Product>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_GetNextAsync(currentId, orderCriteria, includes);
        }

        public async Task<Product?> GetPreviousAsync(Guid currentId, List<OrderCriterion<Product>>? orderCriteria = null, string[]? includes = null)
        {
            return await _apiClient.Hub.Product_GetPreviousAsync(currentId, orderCriteria, includes);
        }

        public async Task<Product> AddAsync(Product product)
        {
            // The event carries the product the hub returned, not the argument, so listeners get
            // the hub's copy rather than the caller's object.
            var resultItem = await _apiClient.Hub.Product_AddAsync(product);
            await _entityEventStore.Raise(new EntityCreatedEvent<Product>(resultItem));
            return resultItem;
        }

        public async Task<Product> UpdateAsync(Product product)
        {
            var resultItem = await _apiClient.Hub.Product_UpdateAsync(product);
            await _entityEventStore.Raise(new EntityUpdatedEvent<Product>(resultItem));
            return resultItem;
        }

        public async Task<bool> DeleteAsync(Product product)
        {
            // The event is raised only when the hub reports true. It carries the caller's product,
            // since the hub returns only a bool.
            var deleted = await _apiClient.Hub.Product_DeleteAsync(product);
            if (deleted)
                await _entityEventStore.Raise(new EntityDeletedEvent<Product>(product));
            return deleted;
        }

        public async Task<(int createdCount, int updatedCount)> SaveManyAsync(List<Product> products)
        {
            // Item1 is the created count and Item2 the updated count, matching the tuple's names.
            // For example, (2, 3) raises one EntitiesChangedEvent<Product>(2, 3) with no
            // per-product events and no deleted count.
            var result = await _apiClient.Hub.Product_SaveManyAsync(products);
            await _entityEventStore.Raise(new EntitiesChangedEvent<Product>(result.Item1, result.Item2));
            return result;
        }
    }
}
