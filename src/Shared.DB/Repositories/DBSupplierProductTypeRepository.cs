/*
 * Loads the product types linked to one supplier as untracked entities with optional navigation
 * includes; no searchable fields are given to the base class.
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
    public class DBSupplierProductTypeRepository : DBBaseEntityRepository<SupplierProductType>, ISupplierProductTypeRepository
    {
        protected sealed override Expression<Func<SupplierProductType, object>>[] SearchFields { get; init; }

        public DBSupplierProductTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [];
        }

        public async Task<List<SupplierProductType>> GetBySupplierIdAsync(Guid supplierId, string[]? includes = null)
        {
            IQueryable<SupplierProductType> query = _dbSet.AsQueryable().AsNoTracking();
            // Empty list when no rows reference this supplier.
            query = query.Where(entity => entity.SupplierId == supplierId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // The constructor leaves DefaultOrder as the base class sets it, and that value
            // decides the sort here.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
