using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for EggGraderType entities.
    /// Extends the base repository with EggGraderType-specific search fields and operations.
    /// </summary>
    public class DBEggGraderTypeRepository : DBBaseEntityRepository<EggGraderType>, IEggGraderTypeRepository
    {
        /// <summary>
        /// Sealed and init-only, so the search fields cannot change after construction or be
        /// redefined by a subclass.
        /// </summary>
        protected sealed override Expression<Func<EggGraderType, object>>[] SearchFields { get; init; }

        public DBEggGraderTypeRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            // Searchable by Id or Name only.
            SearchFields =
            [
                c => c.Id,
                c => c.Name
            ];
        }
    }
}
