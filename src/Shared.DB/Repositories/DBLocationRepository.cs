/*
 * Reads Location entities without change tracking, narrowing them by an optional LocationFilter
 * and a search text. The constructor sets SearchFields and a DefaultOrder by Name ascending, which
 * the list and page methods pass to the inherited ApplyOrderCriteria. Every public method builds
 * an IQueryable and sends it to the shared private ApplyFilters, so each condition becomes part of
 * one database query. That query runs only at CountAsync or ToListAsync.
 */
using Shared.Data.Common;

namespace Shared.DB.Repositories;

public class DBLocationRepository : DBBaseEntityRepository<Location>, ILocationRepository
{
    public DBLocationRepository(AppDbContext dbContext) : base(dbContext)
    {
        this.SearchFields =
        [
            c => c.Name!
        ];

        // Name ascending is the only sort key, so locations that share a name have no fixed order
        // among themselves, which also decides the rows on each page.
        this.DefaultOrder =
        [
            new(l => l.Name!, SortDirection.Ascending)
        ];
    }

    /// <summary>
    /// Each filter property that has a value adds one Where, and the conditions combine with AND. A
    /// null filter, or one with no values set, returns the query unchanged. For example, ParentId
    /// set with Active = false keeps only inactive children of that parent.
    /// </summary>
    private IQueryable<Location> ApplyFilters(IQueryable<Location> query, LocationFilter? filter)
    {
        if (filter == null) return query;

        if (filter.ParentId.HasValue)
            query = query.Where(p => p.ParentId == filter.ParentId);

        if (filter.TypeId.HasValue)
            query = query.Where(p => p.TypeId == filter.TypeId);

        // ProducesEggs and HasStock are read from the related LocationType through the Type
        // navigation, which the query translates into a join, so filtering needs no Include.
        if (filter.ProducesEggs.HasValue)
            query = query.Where(p => p.Type!.ProducesEggs == filter.ProducesEggs);

        if (filter.HasStock.HasValue)
            query = query.Where(p => p.Type!.HasStock == filter.HasStock);

        if (filter.ReceivesEggs.HasValue)
            query = query.Where(p => p.ReceivesEggs == filter.ReceivesEggs);

        if (filter.Active.HasValue)
            query = query.Where(p => p.Active == filter.Active);


        return query;
    }

    /// <summary>
    /// Counts rows matching the same search and filter as GetPaginatedAsync, with no ordering or
    /// paging, so a caller can show a total beside a page.
    /// </summary>
    public async Task<int> GetCountAsync(string? search = null, LocationFilter? filter = null)
    {
        return await ApplyFilters(ApplySearch(_dbSet.AsNoTracking(), search), filter).CountAsync();
    }

    public async Task<List<Location>> GetAllAsync(
        LocationFilter? filter = null,
        string[]? includes = null,
        bool includeDeleted = false)
    {
        var query = _dbSet.AsQueryable().AsNoTracking();

        if (filter != null)
        {
            query = ApplyFilters(query, filter);
        }

        query = ApplyOrderCriteria(query, DefaultOrder);

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        // IgnoreQueryFilters drops every global query filter configured for Location, so rows
        // those filters would hide are returned as well; the caller's filter and ordering above
        // still apply.
        if (includeDeleted)
            query = query.IgnoreQueryFilters();

        return await query.ToListAsync();
    }

    public async Task<List<Location>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, LocationFilter? filter = null,
        string[]? includes = null)
    {
        var query = _dbSet.AsQueryable().AsNoTracking();

        if (filter != null)
        {
            query = ApplyFilters(query, filter);
        }

        if (includes != null)
        {
            foreach (var include in includes)
            {
                query = query.Include(include);
            }
        }

        // A null, empty or whitespace search skips ApplySearch entirely.
        if (!string.IsNullOrWhiteSpace(search))
        {
            query = ApplySearch(query, search);
        }


        query = ApplyOrderCriteria(query, DefaultOrder);

        // Pages are 1-based, so pageNumber 3 with pageSize 20 skips 40 rows and returns rows 41 to
        // 60 in Name order.
        return await query
            .Skip((pageNumber - 1) * pageSize)
            .Take(pageSize)
            .ToListAsync();
    }
}
