/*
 * Reads ProductHandlingUnitTypeMapping rows without change tracking. The rows can be narrowed by
 * any mix of product, handling unit type and UOMId, can load related navigations, and can bypass
 * the context's global query filters. No search fields are configured.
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
    /// Database repository implementation for ProductHandlingUnitTypeMapping entities.
    /// Extends the base repository with ProductHandlingUnitTypeMapping-specific search fields and operations.
    /// </summary>
    public class DBProductHandlingUnitTypeMappingRepository : DBBaseEntityRepository<ProductHandlingUnitTypeMapping>, IProductHandlingUnitTypeMappingRepository
    {
        protected sealed override Expression<Func<ProductHandlingUnitTypeMapping, object>>[] SearchFields { get; init; }

        public DBProductHandlingUnitTypeMappingRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            SearchFields =
            [
            ];
        }

        /// <summary>
        /// Each nullable Id that has a value adds one Where; together they act as AND. For example,
        /// ProductId alone returns every handling unit type and UOMId row for that product.
        /// </summary>
        private IQueryable<ProductHandlingUnitTypeMapping> ApplyFilters(IQueryable<ProductHandlingUnitTypeMapping> query, ProductHandlingUnitTypeMappingFilter filter)
        {
            if (filter == null)
                return query;
            if (filter.ProductId.HasValue)
                query = query.Where(p => p.ProductId == filter.ProductId.Value); 
            if (filter.HandlingUnitTypeId.HasValue)
                query = query.Where(p => p.HandlingUnitTypeId == filter.HandlingUnitTypeId.Value); 
            if (filter.UOMId.HasValue)
                query = query.Where(p => p.UOMId == filter.UOMId.Value); 
            return query;
        }
        /// <summary>
        /// Filters are applied before includes. The order does not change the result; it only keeps
        /// the query composition uniform.
        /// </summary>
        public async Task<List<ProductHandlingUnitTypeMapping>> GetAllAsync(ProductHandlingUnitTypeMappingFilter filter = null, string[] includes = null, bool includeDeleted = false)
        {
            IQueryable<ProductHandlingUnitTypeMapping> initialQuery = _dbSet.AsQueryable().AsNoTracking();

            if (filter != null)
                initialQuery = ApplyFilters(initialQuery, filter);

            if (includes != null)
            {
                foreach (string include in includes)
                {
                    initialQuery = initialQuery.Include(include);
                }
            }

            // When the flag is set, IgnoreQueryFilters drops every global query filter for this
            // entity, not just a single one.
            if (includeDeleted)
                initialQuery = initialQuery.IgnoreQueryFilters();

            return await initialQuery.ToListAsync();
        }
    }
}
