/*
 * Reads handling units through EF Core with AsNoTracking in every query, so results are detached
 * snapshots that the context does not watch. It finds one unit by label code, finds the highest
 * counter for a series, location and day, and lists all units by label code. It also supports
 * incremental reads: GetLastUpdatedAtAsync gives the newest UpdatedAt, and GetUpdatedSinceAsync
 * returns the rows at or after a given time. The includeDeleted flag lifts the context's global
 * query filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBHandlingUnitRepository : DBBaseEntityRepository<HandlingUnit>, IHandlingUnitRepository
    {
        /// <summary>
        /// Label, series and location codes are given to the base class as searchable fields.
        /// </summary>
        protected sealed override Expression<Func<HandlingUnit, object>>[] SearchFields { get; init; }

        public DBHandlingUnitRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.LabelCode,
                c => c.SeriesCode,
                c => c.LocationCode
            ];

            DefaultOrder =
            [
                new OrderCriterion<HandlingUnit>(c => c.LabelCode, SortDirection.Ascending)
            ];
        }

        public async Task<HandlingUnit?> FindByLabelCodeAsync(string labelCode, string[]? includes = null)
        {
            IQueryable<HandlingUnit> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.LabelCode == labelCode);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    // Each string is an EF Core navigation path, and a name that is not a
                    // navigation makes the query fail when it runs.
                    query = query.Include(include);
                }
            }

            // Null when no unit has this label code.
            return await query.FirstOrDefaultAsync();
        }

        // Highest counter used for the labels of this series, location and day (deleted ones too, so a label code is never reused).
        public async Task<int> GetLastCounterAsync(Series series, Location location, DateTime date)
        {
            // day to nextDay is a half-open range covering one whole day: for a date at 14:30,
            // rows from that midnight up to, but not including, the next midnight count.
            DateTime day = date.Date;
            DateTime nextDay = day.AddDays(1);

            // The int? cast makes MaxAsync yield null on no rows instead of throwing, and the last
            // line turns that null into 0.
            int? lastCounter = await _dbSet.AsQueryable().AsNoTracking()
                .IgnoreQueryFilters()
                .Where(entity => entity.SeriesId == series.Id)
                .Where(entity => entity.LocationCode == location.Code)
                .Where(entity => entity.Date >= day && entity.Date < nextDay)
                .MaxAsync(entity => (int?)entity.Counter);

            return lastCounter ?? 0;
        }

        public async Task<List<HandlingUnit>> GetAllAsync(HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            IQueryable<HandlingUnit> query = _dbSet.AsQueryable().AsNoTracking();

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            if (includeDeleted)
            {
                // IgnoreQueryFilters applies to the whole query, included navigations too,
                // wherever it sits in the chain.
                query = query.IgnoreQueryFilters();
            }

            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }

        public async Task<DateTime?> GetLastUpdatedAtAsync(HandlingUnitFilter? filter = null, bool includeDeleted = false)
        {
            IQueryable<HandlingUnit> query = _dbSet.AsQueryable().AsNoTracking();

            if (includeDeleted)
            {
                query = query.IgnoreQueryFilters();
            }

            return await query.MaxAsync(entity => (DateTime?)entity.UpdatedAt);
        }

        public async Task<List<HandlingUnit>> GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            IQueryable<HandlingUnit> query = _dbSet.AsQueryable().AsNoTracking();
            // The comparison is inclusive, so feeding back the GetLastUpdatedAtAsync value returns
            // the rows stamped with exactly that time again; no sort is applied here.
            query = query.Where(entity => entity.UpdatedAt >= dateTime);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            if (includeDeleted)
            {
                query = query.IgnoreQueryFilters();
            }

            return await query.ToListAsync();
        }
    }
}
