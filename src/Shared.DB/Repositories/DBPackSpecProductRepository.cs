using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for PackSpecProduct entities.
    /// Extends the base repository with PackSpecProduct-specific search fields and operations.
    /// </summary>
    public class DBPackSpecProductRepository : DBBaseEntityRepository<PackSpecProduct>, IPackSpecProductRepository
    {
        public DBPackSpecProductRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            // No search fields are defined, so rows are reached only through the ProductId and
            // PackSpecId lookups.
            SearchFields =
            [
            ];
        }

        /// <summary>
        /// Gets a list of PackSpecProduct records by ProductId.
        /// </summary>
        /// <param name="productId">The ProductId value to filter by.</param>
        /// <param name="includes">Optional related navigation properties to include in the query.</param>
        /// <returns>A list of PackSpecProducts with the specified ProductId.</returns>
        public async Task<List<PackSpecProduct>> GetByProductIdAsync(Guid productId, string[] includes = null)
        {
            // Untracked and unordered. A productId with no rows gives an empty list, not null.
            IQueryable<PackSpecProduct> queryable = _dbSet.AsQueryable().AsNoTracking();
            IQueryable<PackSpecProduct> query = queryable.Where(d => d.ProductId == productId);

            if (includes != null)
            {
                foreach (string include in includes)
                {
                    // Each entry is a navigation path name. A name that does not resolve to a
                    // navigation makes EF throw when the query runs.
                    query = query.Include(include);
                }
            }

            return await query.ToListAsync();
        }

        /// <summary>
        /// Gets a list of PackSpecProduct records by PackSpecId.
        /// </summary>
        /// <param name="packSpecId">The PackSpecId value to filter by.</param>
        /// <param name="includes">Optional related navigation properties to include in the query.</param>
        /// <returns>A list of PackSpecProducts with the specified PackSpecId.</returns>
        public async Task<List<PackSpecProduct>> GetByPackSpecIdAsync(Guid packSpecId, string[] includes = null)
        {
            // Same untracked, unordered shape as GetByProductIdAsync, keyed on PackSpecId.
            IQueryable<PackSpecProduct> queryable = _dbSet.AsQueryable().AsNoTracking();
            IQueryable<PackSpecProduct> query = queryable.Where(d => d.PackSpecId == packSpecId);

            if (includes != null)
            {
                foreach (string include in includes)
                {
                    query = query.Include(include);
                }
            }

            return await query.ToListAsync();
        }

    }
}
