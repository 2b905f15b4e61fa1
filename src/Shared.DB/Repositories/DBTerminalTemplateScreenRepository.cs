/*
 * Repository for template screens that adds nothing to the base class except an empty set of
 * search fields. No property is offered to the base search, and no default order is set here.
 */
using System;
using System.Linq.Expressions;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBTerminalTemplateScreenRepository : DBBaseEntityRepository<TerminalTemplateScreen>, ITerminalTemplateScreenRepository
    {
        protected sealed override Expression<Func<TerminalTemplateScreen, object>>[] SearchFields { get; init; }

        public DBTerminalTemplateScreenRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [];
        }
    }
}
