/*
 * Document repository contract that widens the base operations with scoping by document type,
 * series, date, location, supplier and customer. First, last, next, previous and GetAllAsync
 * reappear as overloads taking those ids, beside numbering helpers for a type and series.
 */
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IDocumentRepository : IBaseEntityRepository<Document>
    {
        /// <summary>
        /// Series-scoped counterpart of the base GetAllAsync; seriesId is nullable but has no
        /// default.
        /// </summary>
        Task<List<Document>> GetAllAsync(Guid? seriesId, string[]? includes = null, bool includeDeleted = false);
        /// <summary>
        /// Count and page share the type, series and search arguments, mirroring the base
        /// GetCountAsync and GetPaginatedAsync pair.
        /// </summary>
        Task<int> GetCountOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, string? search = null);
        Task<List<Document>> GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string? search = null, string[]? includes = null);
        Task<Document> FindByBarcodeAsync(string barcode, string[]? includes = null);
        Task<Document> FindByRelatedDocumentIdAsync(Guid id, string[]? includes = null);
        Task<List<Document>> GetAllOfType(Guid documentTypeId, string[]? includes = null);
        Task<List<Document>> GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[]? includes = null);
        Task<List<Document>> GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[]? includes = null);
        Task<List<Document>> GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[]? includes = null);
        Task<List<Document>> GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[]? includes = null);
        /// <summary>
        /// GetLastOfDate and GetMaxNumberAsync need non-null type and series ids, unlike the count,
        /// paging and last-date queries, where both are nullable.
        /// </summary>
        Task<Document> GetLastOfDate(Guid typeId, Guid seriesId, DateTime date);
        Task<int> GetMaxNumberAsync(Guid typeId, Guid seriesId);
        Task<DateTime?> GetLastDateAsync(Guid? documentTypeId, Guid? seriesId);
        /// <summary>
        /// Takes optional series and destination location filters and no includes, returning a
        /// single nullable timestamp rather than rows.
        /// </summary>
        Task<DateTime?> GetLastUpdatedAtAsync(Guid? seriesId = null, Guid? destinationLocationId = null, bool includeDeleted = false);
        Task<List<Document>> GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, string[]? includes = null, bool includeDeleted = false);
        Task<Document> GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
        Task<Document> GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
        Task<Document> GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
        Task<Document> GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null);
    }
}
