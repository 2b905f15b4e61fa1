using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for EggGraderProductionSystemMapping entities.
    /// Extends the base repository with EggGraderProductionSystemMapping-specific search fields and operations.
    /// </summary>
    public class DBEggGraderProductionSystemMappingRepository : DBBaseEntityRepository<EggGraderProductionSystemMapping>, IEggGraderProductionSystemMappingRepository
    {
        protected sealed override Expression<Func<EggGraderProductionSystemMapping, object>>[] SearchFields { get; init; }

        public DBEggGraderProductionSystemMappingRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            // No search fields, so text search on this entity has nothing to match against.
            SearchFields =
            [
            ];
        }

        /// <summary>
        /// Gets a list of EggGraderProductionSystemMapping records by EggGraderId.
        /// </summary>
        /// <param name="eggGraderId">The EggGraderId value to filter by.</param>
        /// <param name="includes">Optional related navigation properties to include in the query.</param>
        /// <returns>A list of EggGraderProductionSystemMappings with the specified EggGraderId.</returns>
        public async Task<List<EggGraderProductionSystemMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[] includes = null)
        {
            // No-tracking read: the mappings returned are detached from the context and edits to
            // them are not persisted.
            IQueryable<EggGraderProductionSystemMapping> queryable = _dbSet.AsQueryable().AsNoTracking();
            IQueryable<EggGraderProductionSystemMapping> query = queryable.Where(d => d.EggGraderId == eggGraderId);

            // A null includes array loads no navigation properties, and those references stay null
            // on the results.
            if (includes != null)
            {
                foreach (string include in includes)
                {
                    query = query.Include(include);
                }
            }

            // No ordering is applied, so row order is whatever the database returns. Yields an
            // empty list when the grader has no mappings.
            return await query.ToListAsync();
        }

    }
}
