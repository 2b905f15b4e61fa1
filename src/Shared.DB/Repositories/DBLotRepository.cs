/*
 * Reads Lot entities without change tracking: by exact code, as a filtered list, as only the rows
 * changed after a given time, or as the newest UpdatedAt. A private ApplyFilters builds the shared
 * filter clauses, so all three list and timestamp queries narrow rows the same way. Two of them
 * can switch off the context's global query filters.
 */
using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for Lot entities.
    /// Extends the base repository with Lot-specific search fields and operations.
    /// </summary>
    public class DBLotRepository : DBBaseEntityRepository<Lot>, ILotRepository
    {
        public DBLotRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            SearchFields =
            [
                l => l.Code,
                l => l.EggProducerCode,
            ];
        }

        /// <summary>
        /// Finds a lot by its code asynchronously.
        /// </summary>
        /// <param name="code">The code to search for.</param>
        /// <param name="includes">Optional related navigation properties to include in the query.</param>
        /// <returns>The found lot, or null if not found.</returns>
        public async Task<Lot> FindByCodeAsync(string code, string[] includes = null)
        {
            // AsNoTracking means returned lots are not tracked, so edits to them are not saved
            // unless they are attached to a context again.
            IQueryable<Lot> queryable = _dbSet.AsQueryable().AsNoTracking();
            // Only the code is matched, and Where adds no ordering.
            IQueryable<Lot> query = queryable.Where(lot => lot.Code == code);
            if (includes != null)
            {
                foreach (string include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Returns null when no lot has this code; if several match, which one comes first is
            // not defined because the query has no ordering.
            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Each set criterion adds its own Where, and EF Core joins them with AND, so a lot must
        /// meet every criterion supplied; unset or whitespace-only values add nothing.
        /// </summary>
        private IQueryable<Lot> ApplyFilters(IQueryable<Lot> query, LotFilter filter)
        {
            if (filter == null)
                return query;
            if (filter.SeriesId.HasValue)
                query = query.Where(p => p.SeriesId == filter.SeriesId.Value); 
            if (filter.ProductId.HasValue)
                query = query.Where(p => p.ProductId == filter.ProductId.Value); 
            if (!string.IsNullOrWhiteSpace(filter.Code))
                query = query.Where(p => p.Code == filter.Code); 
            // Code and CodeSearch can both apply: with Code "A1" and CodeSearch "1", only a lot
            // whose code is exactly "A1" passes, since it also contains "1".
            if (!string.IsNullOrWhiteSpace(filter.CodeSearch))
                query = query.Where(p => p.Code.Contains(filter.CodeSearch));
            return query;
        }

        /// <summary>
        /// Takes no includeDeleted flag, so the context's global query filters always stay in force
        /// here.
        /// </summary>
        public async Task<List<Lot>> GetAllAsync(LotFilter filter = null, string[] includes = null)
        {
            IQueryable<Lot> initialQuery = _dbSet.AsQueryable().AsNoTracking();

            if (filter != null)
            {
                initialQuery = ApplyFilters(initialQuery, filter);
            }

            if (includes != null)
            {
                foreach (string include in includes)
                {
                    initialQuery = initialQuery.Include(include);
                }
            }

            return await initialQuery.ToListAsync();
        }

        public async Task<DateTime?> GetLastUpdatedAtAsync(LotFilter filter = null, bool includeDeleted = false)
        {
            IQueryable<Lot> queryable = _dbSet.AsQueryable().AsNoTracking();

            if (filter != null)
            {
                queryable = ApplyFilters(queryable, filter);
            }

            // IgnoreQueryFilters turns off every global query filter on the entity for this query,
            // not just one.
            if (includeDeleted)
            {
                queryable = queryable.IgnoreQueryFilters();
            }

            // The cast to DateTime? makes MaxAsync return null for an empty result instead of
            // throwing, e.g. when no lot matches the filter.
            return await queryable.MaxAsync(entity => (DateTime?)entity.UpdatedAt);
        }

        /// <summary>
        /// Meant to be used together with GetLastUpdatedAtAsync, passing in the last timestamp
        /// already seen.
        /// </summary>
        public async Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter filter = null, string[] includes = null, bool includeDeleted = false)
        {
            // The comparison is strict: given 10:00, a lot updated at exactly 10:00 is left out
            // and one at 10:01 is returned, so rows seen at a previous maximum are not fetched
            // twice.
            IQueryable<Lot> initialQuery = _dbSet.AsQueryable()
                .AsNoTracking()
                .Where(entity => entity.UpdatedAt > dateTime);

            if (filter != null)
            {
                initialQuery = ApplyFilters(initialQuery, filter);
            }

            if (includes != null)
            {
                foreach (string include in includes)
                {
                    initialQuery = initialQuery.Include(include);
                }
            }

            // Placed after the Where clauses, but IgnoreQueryFilters still affects the whole
            // query, wherever it sits.
            if (includeDeleted)
            {
                initialQuery = initialQuery.IgnoreQueryFilters();
            }

            return await initialQuery.ToListAsync();
        }
    }
}
