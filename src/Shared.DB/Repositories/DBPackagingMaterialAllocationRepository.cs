/*
 * Loads the packaging material allocations of one document as untracked entities with optional
 * navigation includes, and offers UOMName to the base class as the searchable field.
 */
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
    public class DBPackagingMaterialAllocationRepository : DBBaseEntityRepository<PackagingMaterialAllocation>, IPackagingMaterialAllocationRepository
    {
        protected sealed override Expression<Func<PackagingMaterialAllocation, object>>[] SearchFields { get; init; }

        public DBPackagingMaterialAllocationRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.UOMName
            ];
        }

        public async Task<List<PackagingMaterialAllocation>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null)
        {
            IQueryable<PackagingMaterialAllocation> query = _dbSet.AsQueryable().AsNoTracking();
            // Empty list when the document has no allocations.
            query = query.Where(entity => entity.DocumentId == documentId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    // Each include string names a navigation path, and the paths add up on the
                    // same query.
                    query = query.Include(include);
                }
            }

            // The constructor sets no DefaultOrder, so the sort here is whatever DefaultOrder
            // holds from the base class.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
