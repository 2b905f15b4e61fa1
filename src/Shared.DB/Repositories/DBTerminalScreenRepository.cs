/*
 * Repository for terminal screens that only tells the base class to search on Id and Name. It sets
 * no DefaultOrder of its own, so any ordering comes from the base class.
 */
using System;
using System.Linq.Expressions;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBTerminalScreenRepository : DBBaseEntityRepository<TerminalScreen>, ITerminalScreenRepository
    {
        protected sealed override Expression<Func<TerminalScreen, object>>[] SearchFields { get; init; }

        public DBTerminalScreenRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Id,
                c => c.Name
            ];
        }
    }
}
