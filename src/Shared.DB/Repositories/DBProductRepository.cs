/*
 * Queries Product entities without change tracking. It offers single lookups by reference, by
 * barcode, or by a supplier's reference or GTIN, plus lists by product type and filtered, searched
 * and paged lists ordered by Reference. Each lookup builds one filtered query, adds optional
 * string include paths and returns the first match or null. The list methods combine the inherited
 * ApplySearch and ApplyOrderCriteria with the private ApplyFilters. GetCountAsync and
 * GetPaginatedAsync take the same search and filter, so a total can be shown beside one page.
 */
using Shared.Data.Common;
namespace Shared.DB.Repositories;

public class DBProductRepository : DBBaseEntityRepository<Product>, IProductRepository
{
    public DBProductRepository(AppDbContext dbContext) : base(dbContext)
    {
        this.SearchFields =
        [
            c => c.Name,
            c => c.GTIN,
            c => c.Reference
        ];

        // The list and page methods sort by Reference ascending; the null-forgiving Reference!
        // only silences the compiler's nullable warning.
        this.DefaultOrder =
        [
            new OrderCriterion<Product>(p => p.Reference!, SortDirection.Ascending)
        ];
    }

    /// <summary>
    /// Returns every product whose ProductTypeId equals the given id, in the order the database
    /// yields, since no ordering is applied. Includes are navigation paths passed to EF Core's
    /// string Include.
    /// </summary>
    public async Task<List<Product>> GetOfTypeAsync(Guid productTypeId, string[]? includes = null)
    {
        var query = _dbSet
            .AsQueryable()
            .AsNoTracking()
            .Where(e => e.ProductTypeId == productTypeId);

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query
            .ToListAsync();
    }

    /// <summary>
    /// Returns the first product whose Reference equals the argument under the database's string
    /// comparison, or null. Without ordering, which of several matching rows comes back is not
    /// fixed.
    /// </summary>
    public async Task<Product?> FindByReferenceAsync(string reference, string[]? includes = null)
    {
        var query = _dbSet
            .AsQueryable()
            .AsNoTracking()
            .Where(entity => entity.Reference == reference);

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query.FirstOrDefaultAsync();
    }

    public async Task<Product?> FindByBarcodeAsync(string barcode, string[]? includes = null)
    {
        var query = _dbSet
            .AsQueryable()
            .AsNoTracking()
            .Where(entity => entity.Barcode == barcode);

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query.FirstOrDefaultAsync();
    }

    /// <summary>
    /// A product qualifies when any one of its ProductSuppliers links has both this supplier id and
    /// this supplier reference, so the same reference under another supplier does not match.
    /// </summary>
    public async Task<Product?> FindBySupplierReferenceAsync(Guid supplierId, string reference, string[]? includes = null)
    {
        var query = _dbSet
            .AsQueryable()
            .AsNoTracking()
            .Where(entity => entity.ProductSuppliers != null && entity.ProductSuppliers.Any(ps => ps.SupplierId == supplierId && ps.SupplierReference == reference));

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query.FirstOrDefaultAsync();
    }

    /// <summary>
    /// Same matching as FindBySupplierReferenceAsync, but on the link's GTIN, which is separate
    /// from the product's own GTIN field.
    /// </summary>
    public async Task<Product?> FindBySupplierGTINAsync(Guid supplierId, string gtin, string[]? includes = null)
    {
        var query = _dbSet
            .AsQueryable()
            .AsNoTracking()
            .Where(entity => entity.ProductSuppliers != null && entity.ProductSuppliers.Any(ps => ps.SupplierId == supplierId && ps.GTIN == gtin));

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        return await query.FirstOrDefaultAsync();
    }


    /// <summary>
    /// Adds one AND-combined Where for each filter value that is set; null values and empty id
    /// lists add no condition.
    /// </summary>
    private IQueryable<Product> ApplyFilters(IQueryable<Product> query, ProductFilter? filter)
    {
        if (filter == null) return query;

        if (filter.ActivityStatusId.HasValue)
            query = query.Where(p => p.ActivityStatusId == filter.ActivityStatusId);

        if (filter.EggProductionSystemId.HasValue)
            query = query.Where(p => p.EggProductionSystemId == filter.EggProductionSystemId);

        // Contains on the in-memory id list becomes a SQL IN list, and products with no
        // ProductTypeId are dropped whenever this filter applies.
        if (filter.ProductTypeIds != null && filter.ProductTypeIds.Any())
            query = query.Where(p => p.ProductTypeId != null && filter.ProductTypeIds.Contains(p.ProductTypeId.Value));

        if (filter.UOMId.HasValue)
            query = query.Where(p => p.UOMId == filter.UOMId);

        // HasBOM true keeps products with at least one BOM, and false keeps those with none.
        if (filter.HasBOM.HasValue)
            query = query.Where(p => (p.BOMs != null && p.BOMs.Count > 0) == filter.HasBOM.Value);

        // Removes the listed ids; because of the p.Id != null check, products with a null Id are
        // dropped too while this filter applies.
        if (filter.ExcludedProductIds != null && filter.ExcludedProductIds.Count > 0)
            query = query.Where(p => p.Id != null && !filter.ExcludedProductIds.Contains(p.Id.Value));

        return query;
    }

    /// <summary>
    /// Counts without ordering or paging; unlike GetPaginatedAsync, the search goes to ApplySearch
    /// without a blank check.
    /// </summary>
    public async Task<int> GetCountAsync(string? search = null, ProductFilter? filter = null)
    {
        return await ApplyFilters(ApplySearch(_dbSet.AsNoTracking(), search), filter).CountAsync();
    }

    public async Task<List<Product>> GetAllAsync(
    ProductFilter? filter = null,
    string[]? includes = null)
    {
        var query = _dbSet.AsQueryable().AsNoTracking();

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }
        if (filter != null)
        {
            query = ApplyFilters(query, filter);
        }

        // Returns all matching products in Reference order with no paging.
        query = ApplyOrderCriteria(query, DefaultOrder);

        return await query.ToListAsync();
    }

    public async Task<List<Product>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, ProductFilter? filter = null,
        string[]? includes = null)
    {
        var query = _dbSet.AsQueryable().AsNoTracking();

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        // A null, empty or whitespace search skips ApplySearch, so only the filter narrows the
        // results.
        if (!string.IsNullOrWhiteSpace(search))
        {
            query = ApplySearch(query, search);
        }

        if (filter != null)
        {
            query = ApplyFilters(query, filter);
        }


        // Ordering comes after search and filter and before Skip and Take, so pages follow
        // Reference order; pageNumber 2 with pageSize 50 returns rows 51 to 100 of that order.
        query = ApplyOrderCriteria(query, DefaultOrder);

        return await query
            .Skip((pageNumber - 1) * pageSize)
            .Take(pageSize)
            .ToListAsync();
    }



}
