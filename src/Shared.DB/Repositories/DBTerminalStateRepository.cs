/*
 * Repository for TerminalState with no queries of its own; it passes the context to the base class
 * and gives it no searchable fields.
 */
using System;
using System.Linq.Expressions;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBTerminalStateRepository : DBBaseEntityRepository<TerminalState>, ITerminalStateRepository
    {
        protected sealed override Expression<Func<TerminalState, object>>[] SearchFields { get; init; }

        public DBTerminalStateRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [];
        }
    }
}
