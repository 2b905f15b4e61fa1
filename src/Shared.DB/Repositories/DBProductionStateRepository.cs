/*
 * Repository for ProductionState that adds nothing to the base entity repository except an empty
 * set of searchable fields.
 */
using System;
using System.Linq.Expressions;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBProductionStateRepository : DBBaseEntityRepository<ProductionState>, IProductionStateRepository
    {
        protected sealed override Expression<Func<ProductionState, object>>[] SearchFields { get; init; }

        public DBProductionStateRepository(AppDbContext dbContext) : base(dbContext)
        {
            // No expressions for the base class to search on.
            SearchFields = [];
        }
    }
}
