/*
 * Reads ProductEggSizeMapping rows, which link a product to an egg size, without change tracking.
 * Rows can be fetched for one product, or through an optional filter on product and egg size. The
 * filtered list can also include related navigations and can bypass the context's global query
 * filters. No search fields are configured.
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
    /// Database repository implementation for ProductEggSizeMapping entities.
    /// Extends the base repository with ProductEggSizeMapping-specific search fields and operations.
    /// </summary>
    public class DBProductEggSizeMappingRepository : DBBaseEntityRepository<ProductEggSizeMapping>, IProductEggSizeMappingRepository
    {
        /// <summary>
        /// Sealed override, so classes deriving from this one cannot replace the search field list.
        /// </summary>
        protected sealed override Expression<Func<ProductEggSizeMapping, object>>[] SearchFields { get; init; }

        public DBProductEggSizeMappingRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            // Left empty, so no property of this entity is offered as a search field.
            SearchFields =
            [
            ];
        }

        /// <summary>
        /// Gets a list of ProductEggSizeMapping records by ProductId.
        /// </summary>
        /// <param name="productId">The ProductId value to filter by.</param>
        /// <param name="includes">Optional related navigation properties to include in the query.</param>
        /// <returns>A list of ProductEggSizeMappings with the specified ProductId.</returns>
        public async Task<List<ProductEggSizeMapping>> GetByProductIdAsync(Guid productId, string[] includes = null)
        {
            IQueryable<ProductEggSizeMapping> queryable = _dbSet.AsQueryable().AsNoTracking();
            // Gives the same rows as GetAllAsync with only ProductId set in the filter, but always
            // keeps the global query filters in force.
            IQueryable<ProductEggSizeMapping> query = queryable.Where(d => d.ProductId == productId);

            if (includes != null)
            {
                foreach (string include in includes)
                {
                    query = query.Include(include);
                }
            }

            return await query.ToListAsync();
        }

        /// <summary>
        /// The null check repeats the caller's guard, so the method is also safe to call directly.
        /// Set criteria combine with AND: ProductId and EggSizeId together select only the mappings
        /// for that one product and size pair.
        /// </summary>
        private IQueryable<ProductEggSizeMapping> ApplyFilters(IQueryable<ProductEggSizeMapping> query, ProductEggSizeMappingFilter filter)
        {
            if (filter == null)
                return query;
            if (filter.ProductId.HasValue)
                query = query.Where(p => p.ProductId == filter.ProductId.Value); 
            if (filter.EggSizeId.HasValue)
                query = query.Where(p => p.EggSizeId == filter.EggSizeId.Value); 
            return query;
        }
        /// <summary>
        /// A null filter returns every row the global query filters allow. Include names are
        /// navigation paths, and a name that does not exist makes the query fail when it runs.
        /// </summary>
        public async Task<List<ProductEggSizeMapping>> GetAllAsync(ProductEggSizeMappingFilter filter = null, string[] includes = null, bool includeDeleted = false)
        {
            IQueryable<ProductEggSizeMapping> initialQuery = _dbSet.AsQueryable().AsNoTracking();

            if (filter != null)
                initialQuery = ApplyFilters(initialQuery, filter);

            if (includes != null)
            {
                foreach (string include in includes)
                {
                    initialQuery = initialQuery.Include(include);
                }
            }

            // Turns off all global query filters for this query, which lets rows that those
            // filters would hide come back.
            if (includeDeleted)
                initialQuery = initialQuery.IgnoreQueryFilters();

            return await initialQuery.ToListAsync();
        }
    }
}
