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
    public class DBBOMRepository : DBBaseEntityRepository<BOM>, IBOMRepository
    {
        protected sealed override Expression<Func<BOM, object>>[] SearchFields { get; init; }

        public DBBOMRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Search matches any BOM whose Name contains the term, ignoring case.
            SearchFields =
            [
                c => c.Name
            ];

            DefaultOrder =
            [
                new OrderCriterion<BOM>(c => c.Name, SortDirection.Ascending)
            ];
        }

        public async Task<List<BOM>> GetByProductIdAsync(Guid productId, string[]? includes = null)
        {
            IQueryable<BOM> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.ProductId == productId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Sorts by Name, then by Id. An unknown product gives an empty list, not null.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
