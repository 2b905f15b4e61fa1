using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for ActivityStatus entities.
    /// Extends the base repository with ActivityStatus-specific search fields and operations.
    /// </summary>
    public class DBActivityStatusRepository : DBBaseEntityRepository<ActivityStatus>, IActivityStatusRepository
    {
        /// <summary>
        /// Sealed so subclasses cannot replace the field list; init-only, so it is assigned here
        /// during construction and fixed afterwards.
        /// </summary>
        protected sealed override Expression<Func<ActivityStatus, object>>[] SearchFields { get; init; }

        public DBActivityStatusRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            // Searches cover Id, Code and Description.
            SearchFields =
            [
                c => c.Id,
                c => c.Code,
                c => c.Description
            ];
        }
    }
}
