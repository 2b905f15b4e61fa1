/*
 * Reads series records: the constructor gives the base repository the properties to search and a
 * default sort by code, and FindByCodeAsync fetches a single series by exact code, with optional
 * related data loaded.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBSeriesRepository : DBBaseEntityRepository<Series>, ISeriesRepository
    {
        protected sealed override Expression<Func<Series, object>>[] SearchFields { get; init; }

        public DBSeriesRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Code,
                c => c.Name
            ];

            DefaultOrder =
            [
                new OrderCriterion<Series>(c => c.Code, SortDirection.Ascending)
            ];
        }

        public async Task<Series?> FindByCodeAsync(string code, string[]? includes = null)
        {
            // With no tracking, a returned series is a detached snapshot, and edits to it are not
            // saved by the context unless it is attached again.
            IQueryable<Series> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.Code == code);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    // Each entry is a navigation path string passed to Include; a null array loads
                    // no related data.
                    query = query.Include(include);
                }
            }

            // Null when no series has this code.
            return await query.FirstOrDefaultAsync();
        }
    }
}
