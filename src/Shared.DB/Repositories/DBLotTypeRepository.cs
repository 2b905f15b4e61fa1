using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for LotType entities.
    /// Extends the base repository with LotType-specific search fields and operations.
    /// </summary>
    public class DBLotTypeRepository : DBBaseEntityRepository<LotType>, ILotTypeRepository
    {
        /// <summary>
        /// Sealed and init-only, so it is assigned once, in the constructor below.
        /// </summary>
        protected sealed override Expression<Func<LotType, object>>[] SearchFields { get; init; }

        public DBLotTypeRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            // An empty array rather than null: no LotType field is offered for searching.
            SearchFields =
            [
            ];
        }
    }
}
