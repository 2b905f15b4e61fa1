/*
 * Reads Document rows through Entity Framework Core for lookups, filtered lists, paged listings,
 * numbering and record-to-record navigation, on top of the shared base entity repository. Most
 * queries start from the inherited _dbSet with AsNoTracking, add a filter only where a nullable id
 * has a value, attach navigation paths from the includes array, and then load a list or a single
 * row. The count and page methods share the same type, series and search filters, so a count can
 * size the pages, and the page method sorts by the DefaultOrder set in the constructor before
 * skipping. The number-based methods treat Number as the sequence within a document type and
 * series: GetMaxNumberAsync reports its highest value, and the first, last, next and previous
 * methods walk it.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    public class DBDocumentRepository : DBBaseEntityRepository<Shared.Data.Entities.Document>, Shared.DB.Interfaces.IDocumentRepository
    {
        /// <summary>
        /// No search fields are declared for documents, unlike the document type and driver
        /// repositories.
        /// </summary>
        protected override Expression<Func<Shared.Data.Entities.Document, object>>[] SearchFields { get; init; } = [];

        public DBDocumentRepository(Shared.Data.DbContexts.AppDbContext dbContext) : base(dbContext) {
            // Sorts by type code, then series code, then number, so the paged query returns rows
            // in a fixed sequence.
            DefaultOrder = [
                new OrderCriterion<Shared.Data.Entities.Document>(d => d.DocumentTypeCode, SortDirection.Ascending),
                new OrderCriterion<Shared.Data.Entities.Document>(d => d.SeriesCode, SortDirection.Ascending),
                new OrderCriterion<Shared.Data.Entities.Document>(d => d.Number, SortDirection.Ascending),
            ];
        } 

        /// <summary>
        /// A null seriesId applies no series filter, so every document is returned.
        /// </summary>
        public async Task<List<Shared.Data.Entities.Document>> GetAllAsync(Guid? seriesId, string[]? includes = null, bool includeDeleted = false)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();

            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    // Each entry is an EF Core navigation path string, and an unknown path fails
                    // when the query runs, not at this call.
                    query = query.Include(include);
                }
            }

            if (includeDeleted) {
                // IgnoreQueryFilters removes every global query filter configured for Document,
                // not only one for deleted rows.
                query = query.IgnoreQueryFilters();
            }

            return await query.ToListAsync();
        }

        /// <summary>
        /// Uses the same type, series and search filters as GetPaginatedOfTypeAndSeriesAsync, so
        /// the total matches the pages; for example, 45 matches with pageSize 20 makes 3 pages.
        /// </summary>
        public async Task<int> GetCountOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, string? search = null) {
            var query = _dbSet.AsQueryable().AsNoTracking();

            if (documentTypeId.HasValue)
                query = query.Where(d => d.DocumentTypeId == documentTypeId);

            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            // Search text that is blank or only whitespace counts as no search.
            if (!string.IsNullOrWhiteSpace(search)) {
                query = ApplySearch(query, search);
            }

            return await query.CountAsync();
        }

        public async Task<List<Shared.Data.Entities.Document>> GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string? search = null, string[]? includes = null) {
            var query = _dbSet.AsQueryable().AsNoTracking();

            if (documentTypeId.HasValue)
                query = query.Where(d => d.DocumentTypeId == documentTypeId);

            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            if (!string.IsNullOrWhiteSpace(search)) {
                query = ApplySearch(query, search);
            }

            if (includes != null) {
                foreach (var include in includes) {
                    query = query.Include(include);
                }
            }

            // The sort must come before Skip and Take, because without it the database may return
            // rows in any order and pages could overlap or miss rows.
            query = ApplyOrderCriteria(query, DefaultOrder);

            // For pageNumber 3 and pageSize 20 the query skips 40 rows and returns rows 41 to 60,
            // or fewer on the last page.
            return await query
                      .Skip((pageNumber - 1) * pageSize) // Salta los primeros [pageSize * (número de página - 1)] registros
                      .Take(pageSize) // Toma los primeros [pageSize] registros
                      .ToListAsync();
        }

        /// <summary>
        /// Returns null when no barcode matches, and since no sort is applied, duplicate barcodes
        /// return whichever row the database yields first.
        /// </summary>
        public async Task<Shared.Data.Entities.Document> FindByBarcodeAsync(string barcode, string[]? includes = null)
        {
            var query = _dbSet.AsNoTracking();
            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }
            return await query.Where(d => d.Barcode == barcode).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Matches documents whose RelatedDocumentId equals id, which means the document that
        /// points at the given one, not the document with that id.
        /// </summary>
        public async Task<Shared.Data.Entities.Document> FindByRelatedDocumentIdAsync(Guid id, string[]? includes = null)
        {
            var query = _dbSet.AsNoTracking();
            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }
            return await query.Where(d => d.RelatedDocumentId == id).FirstOrDefaultAsync();
        }

        public async Task<List<Shared.Data.Entities.Document>> GetAllOfType(Guid documentTypeId, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();
            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }
            return await query.Where(d => d.DocumentTypeId == documentTypeId).ToListAsync();
        }

        public async Task<List<Shared.Data.Entities.Document>> GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();
            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }
            // Comparing the Date parts ignores the time of day, so a document stamped late in the
            // evening matches any time passed for the same day.
            return await query.Where(d => d.DocumentTypeId == documentTypeId).Where(d => d.Date.Date == date.Date).ToListAsync();
        }

        public async Task<List<Shared.Data.Entities.Document>> GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();
            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }
            return await query.Where(d => d.DocumentTypeId == documentTypeId)
                              .Where(d => d.Date.Date == date.Date)
                              .Where(d => d.DestinationLocationId == locationId)
                              .ToListAsync();
        }

        /// <summary>
        /// The type is always filtered, while series and supplier filter only when given, so with
        /// both null every document of the type is returned.
        /// </summary>
        public async Task<List<Shared.Data.Entities.Document>> GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();

            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            if (supplierId.HasValue)
                query = query.Where(d => d.SupplierId == supplierId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }
            return await query.Where(d => d.DocumentTypeId == documentTypeId).ToListAsync();
        }

        public async Task<List<Shared.Data.Entities.Document>> GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking();

            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            if (customerId.HasValue)
                query = query.Where(d => d.CustomerId == customerId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }
            return await query.Where(d => d.DocumentTypeId == documentTypeId).ToListAsync();
        }

        /// <summary>
        /// Returns the highest-numbered document of the type and series on that calendar day, or
        /// null if the day has none.
        /// </summary>
        public async Task<Shared.Data.Entities.Document> GetLastOfDate(Guid typeId, Guid seriesId, DateTime date)
        {
            return await _dbSet.AsNoTracking()
                       .Where(d => d.DocumentTypeId == typeId)
                       .Where(d => d.SeriesId == seriesId)
                       .Where(d => d.Date.Date == date.Date)
                       .OrderByDescending(d => d.Number)
                       .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Casting to int? lets MaxAsync return null on an empty set instead of throwing, and ?? 0
        /// turns that into 0; a series with numbers 1, 2 and 7 returns 7.
        /// </summary>
        public async Task<int> GetMaxNumberAsync(Guid typeId, Guid seriesId)
        {
            return await _dbSet
                        .Where(d => d.DocumentTypeId == typeId)
                        .Where(d => d.SeriesId == seriesId)
                       .Select(d => (int?)d.Number)
                       .MaxAsync() ?? 0;
        }

        /// <summary>
        /// Both filters are optional, so with neither the latest Date across all documents is
        /// returned, and null when the table is empty.
        /// </summary>
        public async Task<DateTime?> GetLastDateAsync(Guid? documentTypeId, Guid? seriesId) {
            var query = _dbSet.AsQueryable();

            if (documentTypeId.HasValue)
                query = query.Where(d => d.DocumentTypeId == documentTypeId);

            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            return await query.MaxAsync(d => (DateTime?)d.Date);
        }

        /// <summary>
        /// With includeDeleted, the query filters are lifted before the maximum is taken, and the
        /// result is null when no row matches.
        /// </summary>
        public async Task<DateTime?> GetLastUpdatedAtAsync(Guid? seriesId = null, Guid? destinationLocationId = null, bool includeDeleted = false)
        {
            var query = _dbSet.AsQueryable();

            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            if (destinationLocationId.HasValue)
                query = query.Where(d => d.DestinationLocationId == destinationLocationId);

            if (includeDeleted) {
                query = query.IgnoreQueryFilters();
            }

            return await query.MaxAsync(d => (DateTime?)d.UpdatedAt);
        }

        /// <summary>
        /// The lower bound is inclusive, so a row updated exactly at dateTime is returned, and
        /// passing an earlier maximum UpdatedAt returns those rows again.
        /// </summary>
        public async Task<List<Shared.Data.Entities.Document>> GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, string[]? includes = null, bool includeDeleted = false)
        {
            var query = _dbSet.AsQueryable().AsNoTracking(); // AsNoTracking() porque solo estamos obteniendo entidades, 
                                                                       // no las estamos modificando
            query = query.Where(entity => entity.UpdatedAt >= dateTime);

            if (seriesId.HasValue)
                query = query.Where(d => d.SeriesId == seriesId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            if (includeDeleted) {
                query = query.IgnoreQueryFilters();
            }

            return await query.ToListAsync();
        }

        /// <summary>
        /// Sorts by Number alone within the type and series and takes the lowest, or returns null
        /// when the pair has no documents.
        /// </summary>
        public async Task<Shared.Data.Entities.Document> GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Shared.Data.Entities.Document>>? orderCriteria = null, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking().Where(d => d.DocumentTypeId == documentTypeId && d.SeriesId == seriesId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            return await query.OrderBy(d => d.Number).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Takes the highest Number within the type and series, or returns null when none exist.
        /// </summary>
        public async Task<Shared.Data.Entities.Document> GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Shared.Data.Entities.Document>>? orderCriteria = null, string[]? includes = null)
        {
            var query = _dbSet.AsQueryable().AsNoTracking().Where(d => d.DocumentTypeId == documentTypeId && d.SeriesId == seriesId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            return await query.OrderByDescending(d => d.Number).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns null when no document has currentId; otherwise it returns the smallest Number
        /// above the current one, so with numbers 3, 5 and 8 and the current at 5, the next is 8.
        /// </summary>
        public async Task<Shared.Data.Entities.Document> GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Shared.Data.Entities.Document>>? orderCriteria = null, string[]? includes = null)
        {
            var currentEntity = await FindByIdAsync(currentId);
            if (currentEntity == null)
                return null;

            // The filter uses the type and series passed in, not those of the current document,
            // which supplies only its Number, and rows that share that Number are skipped.
            var query = ApplyIncludes(_dbSet.AsQueryable().AsNoTracking(), includes).Where(d => d.DocumentTypeId == documentTypeId && d.SeriesId == seriesId && d.Number > currentEntity.Number);

            return await query.OrderBy(d => d.Number).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Mirrors GetNextAsync by taking the largest Number below the current one, so with numbers
        /// 3, 5 and 8 it returns 3 from 5 and null from 3.
        /// </summary>
        public async Task<Shared.Data.Entities.Document> GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Shared.Data.Entities.Document>>? orderCriteria = null, string[]? includes = null)
        {
            var currentEntity = await FindByIdAsync(currentId);
            if (currentEntity == null)
                return null;
            return await ApplyIncludes(_dbSet.AsQueryable().AsNoTracking(), includes).Where(d => d.DocumentTypeId == documentTypeId && d.SeriesId == seriesId && d.Number < currentEntity.Number).OrderByDescending(d => d.Number).FirstOrDefaultAsync();
        }
    }
}
