/*
 * Client for documents that forwards every lookup, filtered listing, navigation and save to the
 * Document_ methods on the API client's hub. Only the two single-document writes use the entity
 * event store. A status change raises an updated event and a save raises a created event, each
 * with the document the hub returned and only after the hub call completes. Bulk sync and every
 * read leave the event store untouched.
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
    public class DocumentService : IDocumentService
    {
        private readonly IApiClient _apiClient;
        /// <summary>
        /// Used only by SetDocumentStatusAsync and SaveDocumentAsync.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;

        public DocumentService(IApiClient apiClient, IEntityEventStore entityEventStore)
        {
            _apiClient = apiClient;
            _entityEventStore = entityEventStore;
        }

        public async Task<List<Document>> GetAllAsync(Guid? seriesId = null, string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Document_GetAllAsync(seriesId, includes, includeDeleted);
        }

        /// <summary>
        /// DocumentPrintingService calls this with only DocumentLines included to build QR content.
        /// </summary>
        public async Task<List<Document>> GetDocumentWithRelatedList(Guid id, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetDocumentWithRelatedList(id, includes);
        }

        public async Task<List<Document>> GetByIdsAsync(IEnumerable<Guid> ids, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetByIdsAsync(ids, includes);
        }

        public async Task<List<Document>> GetAllOfType(Guid documentTypeId, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetAllOfType(documentTypeId, includes);
        }

        /// <summary>
        /// The DateTime is passed as given, time part included; how it is matched against document
        /// dates is decided by the hub.
        /// </summary>
        public async Task<List<Document>> GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetAllOfTypeAndDate(documentTypeId, date, includes);
        }

        public async Task<List<Document>> GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetAllOfTypeDateAndDestinationLocation(documentTypeId, date, locationId, includes);
        }

        /// <summary>
        /// seriesId and supplierId are nullable and forwarded unchanged; the customer variant below
        /// differs only in filtering by customer.
        /// </summary>
        public async Task<List<Document>> GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetAllOfTypeSeriesAndSupplier(documentTypeId, seriesId, supplierId, includes);
        }

        public async Task<List<Document>> GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetAllOfTypeSeriesAndCustomer(documentTypeId, seriesId, customerId, includes);
        }

        /// <summary>
        /// The nullable result lets the hub answer with no date; both filters are forwarded
        /// unchanged.
        /// </summary>
        public async Task<DateTime?> GetLastDateAsync(Guid? documentTypeId, Guid? seriesId)
        {
            return await _apiClient.Hub.Document_GetLastDateAsync(documentTypeId, seriesId);
        }

        public async Task<DateTime?> GetLastUpdatedAtAsync(Guid? seriesId = null, Guid? destinationLocationId = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Document_GetLastUpdatedAtAsync(seriesId, destinationLocationId, includeDeleted);
        }

        public async Task<List<Document>> GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, string[] includes = null, bool includeDeleted = false)
        {
            return await _apiClient.Hub.Document_GetUpdatedSinceAsync(dateTime, seriesId, includes, includeDeleted);
        }

        /// <summary>
        /// Navigation here is scoped to one document type and series, whereas the customer and
        /// driver versions take only the ordering.
        /// </summary>
        public async Task<Document> GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetFirstAsync(documentTypeId, seriesId, orderCriteria, includes);
        }

        public async Task<Document> GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetLastAsync(documentTypeId, seriesId, orderCriteria, includes);
        }

        public async Task<Document> GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetNextAsync(documentTypeId, seriesId, currentId, orderCriteria, includes);
        }

        public async Task<Document> GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>> orderCriteria = null, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetPreviousAsync(documentTypeId, seriesId, currentId, orderCriteria, includes);
        }


        /// <summary>
        /// The status is sent as a code string, and the hub returns the whole document after the
        /// change.
        /// </summary>
        public async Task<Document> SetDocumentStatusAsync(Guid documentId, string documentStatusCode)
        {
            var document = await _apiClient.Hub.Document_SetDocumentStatusAsync(documentId, documentStatusCode);
            // Raised only after the hub has stored the new status, using the returned document so
            // listeners see that status.
            await _entityEventStore.Raise(new EntityUpdatedEvent<Document>(document));

            return document;
        }

        public async Task<Document> SaveDocumentAsync(Document document)
        {
            var resultDocument = await _apiClient.Hub.Document_SaveDocumentAsync(document);
            // An EntityCreatedEvent is raised on every save, whether or not the document existed
            // before; this method has no separate update path.
            await _entityEventStore.Raise(new EntityCreatedEvent<Document>(resultDocument));
            return resultDocument;
        }

        public async Task<Document> FindByRelatedDocumentIdAsync(Guid id, string[] includes = null)
        {
            return await _apiClient.Hub.Document_FindByRelatedDocumentIdAsync(id, includes);
        }

        /// <summary>
        /// DocumentPrintingService calls this with a deep include list, and a null result there
        /// stops the print.
        /// </summary>
        public async Task<Document> FindByIdAsync(Guid id, string[] includes = null)
        {
            return await _apiClient.Hub.Document_FindByIdAsync(id, includes);
        }

        public async Task<Document> FindByBarcodeAsync(string barcode, string[] includes = null)
        {
            return await _apiClient.Hub.Document_FindByBarcodeAsync(barcode, includes);
        }

        public async Task<PaginatedResult<Document>> GetPaginatedAsync(int pageNumber, int pageSize, string search = null, string[] includeProperties = null)
        {
            return await _apiClient.Hub.Document_GetPaginatedAsync(pageNumber, pageSize, search, includeProperties);
        }

        public async Task<PaginatedResult<Document>> GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string search = null, string[] includes = null)
        {
            return await _apiClient.Hub.Document_GetPaginatedOfTypeAndSeriesAsync(documentTypeId, seriesId, pageNumber, pageSize, search, includes);
        }

        /// <summary>
        /// Returns the hub's list of documents and raises no entity event, so listeners are not
        /// told about synced documents.
        /// </summary>
        public async Task<List<Document>> SyncManyAsync(List<Document> documents)
        {
            return await _apiClient.Hub.Document_SyncManyAsync(documents);
        }
    }
}
