using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for PackSpecMaterial entities.
    /// Extends the base repository with PackSpecMaterial-specific search fields and operations.
    /// </summary>
    public class DBPackSpecMaterialRepository : DBBaseEntityRepository<PackSpecMaterial>, IPackSpecMaterialRepository
    {
        public DBPackSpecMaterialRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            // No search fields are defined, so these rows are reached through the key lookups
            // below rather than through text search.
            SearchFields =
            [
            ];
        }

        /// <summary>
        /// Gets a list of PackSpecMaterial records by PackSpecLevelId.
        /// </summary>
        /// <param name="packSpecLevelId">The PackSpecLevelId value to filter by.</param>
        /// <param name="includes">Optional related navigation properties to include in the query.</param>
        /// <returns>A list of PackSpecMaterials with the specified PackSpecLevelId.</returns>
        public async Task<List<PackSpecMaterial>> GetByPackSpecLevelIdAsync(Guid packSpecLevelId, string[] includes = null)
        {
            // Rows are read untracked and in no defined order. Edits to the returned materials are
            // not saved unless they are attached again.
            IQueryable<PackSpecMaterial> queryable = _dbSet.AsQueryable().AsNoTracking();
            IQueryable<PackSpecMaterial> query = queryable.Where(d => d.PackSpecLevelId == packSpecLevelId);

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
