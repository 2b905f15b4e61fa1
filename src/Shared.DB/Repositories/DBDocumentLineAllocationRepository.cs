using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBDocumentLineAllocationRepository : DBBaseEntityRepository<DocumentLineAllocation>, IDocumentLineAllocationRepository
    {
        protected sealed override Expression<Func<DocumentLineAllocation, object>>[] SearchFields { get; init; }

        public DBDocumentLineAllocationRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Search covers the producer code and the UOM name.
            SearchFields =
            [
                c => c.EggProducerCode,
                c => c.UOMName
            ];
        }

        public async Task<List<DocumentLineAllocation>> GetByDocumentLineIdAsync(Guid documentLineId, string[]? includes = null)
        {
            IQueryable<DocumentLineAllocation> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.DocumentLineId == documentLineId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // DefaultOrder is empty here, so allocations come back by CreatedAt, then by Id.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
