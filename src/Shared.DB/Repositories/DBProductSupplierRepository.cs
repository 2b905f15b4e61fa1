/*
 * Loads the supplier records of one product as untracked entities with optional includes; supplier
 * reference and GTIN are the searchable fields handed to the base class.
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
    public class DBProductSupplierRepository : DBBaseEntityRepository<ProductSupplier>, IProductSupplierRepository
    {
        protected sealed override Expression<Func<ProductSupplier, object>>[] SearchFields { get; init; }

        public DBProductSupplierRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.SupplierReference,
                c => c.GTIN
            ];
        }

        public async Task<List<ProductSupplier>> GetAllOfProductAsync(Guid productId, string[]? includes = null)
        {
            IQueryable<ProductSupplier> query = _dbSet.AsQueryable().AsNoTracking();
            // Only rows for this product id are kept, and none gives an empty list.
            query = query.Where(entity => entity.ProductId == productId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // DefaultOrder is not assigned in this constructor, so the order applied comes from
            // the base class's value.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
