using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for EggGrader entities.
    /// Extends the base repository with EggGrader-specific search fields and operations.
    /// </summary>
    public class DBEggGraderRepository : DBBaseEntityRepository<EggGrader>, IEggGraderRepository
    {
        /// <summary>
        /// Sealed and init-only, so the field list is fixed once the constructor below has run.
        /// </summary>
        protected sealed override Expression<Func<EggGrader, object>>[] SearchFields { get; init; }

        public DBEggGraderRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            // Only Id and Name are searchable.
            SearchFields =
            [
                c => c.Id,
                c => c.Name
            ];
        }
    }
}
