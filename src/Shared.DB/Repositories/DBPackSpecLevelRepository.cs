/*
 * Loads the levels of one pack spec as untracked entities with optional navigation includes,
 * sorted by LevelNumber ascending through DefaultOrder.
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
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBPackSpecLevelRepository : DBBaseEntityRepository<PackSpecLevel>, IPackSpecLevelRepository
    {
        protected sealed override Expression<Func<PackSpecLevel, object>>[] SearchFields { get; init; }

        public DBPackSpecLevelRepository(AppDbContext dbContext) : base(dbContext)
        {
            // No searchable fields are given to the base class.
            SearchFields = [];

            DefaultOrder =
            [
                new OrderCriterion<PackSpecLevel>(c => c.LevelNumber, SortDirection.Ascending)
            ];
        }

        public async Task<List<PackSpecLevel>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null)
        {
            IQueryable<PackSpecLevel> query = _dbSet.AsQueryable().AsNoTracking();
            // An unknown pack spec id gives an empty list, not null.
            query = query.Where(entity => entity.PackSpecId == packSpecId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Ordering is added after the includes and before the query runs, so levels come back
            // lowest LevelNumber first.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
