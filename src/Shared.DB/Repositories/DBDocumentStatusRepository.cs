using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for DocumentStatus entities.
    /// Extends the base repository with DocumentStatus-specific search fields and operations.
    /// </summary>
    public class DBDocumentStatusRepository : DBBaseEntityRepository<DocumentStatus>, IDocumentStatusRepository
    {
        /// <summary>
        /// Only Id and Description are offered to the base class's search; Code is not, so a code
        /// lookup goes through FindByCodeAsync.
        /// </summary>
        protected sealed override Expression<Func<DocumentStatus, object>>[] SearchFields { get; init; }

        public DBDocumentStatusRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            SearchFields =
            [
                c => c.Id,
                c => c.Description
            ];
        }

        /// <summary>
        /// Finds a document status by its code asynchronously.
        /// </summary>
        /// <param name="code">The code to search for.</param>
        /// <param name="includes">Optional related navigation properties to include in the query.</param>
        /// <returns>The found document status, or null if not found.</returns>
        public async Task<DocumentStatus> FindByCodeAsync(string code, string[] includes = null)
        {
            // No-tracking read: the returned entity is detached, so edits to it are not saved by
            // SaveChanges unless it is attached again.
            IQueryable<DocumentStatus> queryable = _dbSet.AsNoTracking();
            IQueryable<DocumentStatus> query = queryable.Where(ds => ds.Code == code);

            if (includes != null)
            {
                foreach (string include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Null when no status has this code. No ordering is applied, so if two rows share a
            // code, which one comes back is not defined.
            return await query.FirstOrDefaultAsync();
        }
    }
}
