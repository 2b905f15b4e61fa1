/*
 * Gives HandlingUnitType entities a repository on the shared base repository, adding no query
 * methods of its own. The constructor only sets which properties count as search fields and a
 * default sort order.
 */
using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for HandlingUnitType entities.
    /// Extends the base repository with HandlingUnitType-specific search fields and operations.
    /// </summary>
    public class DBHandlingUnitTypeRepository : DBBaseEntityRepository<HandlingUnitType>, IHandlingUnitTypeRepository
    {
        /// <summary>
        /// Init-only, so the search field list can be assigned only while the object is being
        /// built, as the constructor does.
        /// </summary>
        protected sealed override Expression<Func<HandlingUnitType, object>>[] SearchFields { get; init; }

        public DBHandlingUnitTypeRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            SearchFields =
            [
                c => c.Code,
                c => c.Name
            ];

            // Default order is Code ascending; Id is not among the search fields here, unlike in
            // most sibling repositories.
            DefaultOrder =
            [
                new(c => c.Code, SortDirection.Ascending)
            ];
        }
    }
}
