using System;
using System.Collections.Generic;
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
    /// <summary>
    /// BOM lines have no text search, and their lists sort by LineNumber, then by Id.
    /// </summary>
    public class DBBOMLineRepository : DBBaseEntityRepository<BOMLine>, IBOMLineRepository
    {
        protected sealed override Expression<Func<BOMLine, object>>[] SearchFields { get; init; }

        public DBBOMLineRepository(AppDbContext dbContext) : base(dbContext)
        {
            // With no search fields, ApplySearch hands the query back without filtering it.
            SearchFields = [];

            DefaultOrder =
            [
                new OrderCriterion<BOMLine>(c => c.LineNumber, SortDirection.Ascending)
            ];
        }

        public async Task<List<BOMLine>> GetByBOMIdAsync(Guid bomId, string[]? includes = null)
        {
            IQueryable<BOMLine> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.BOMId == bomId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Ordering goes on after the Include calls; Id is appended as a tie-breaker between
            // equal line numbers.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
