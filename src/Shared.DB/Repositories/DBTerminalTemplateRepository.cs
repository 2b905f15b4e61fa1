/*
 * Repository for terminal templates. The base search matches Name alone, and the default order is
 * Name ascending. It adds no other members, so every other operation is inherited.
 */
using System;
using System.Linq.Expressions;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBTerminalTemplateRepository : DBBaseEntityRepository<TerminalTemplate>, ITerminalTemplateRepository
    {
        protected sealed override Expression<Func<TerminalTemplate, object>>[] SearchFields { get; init; }

        public DBTerminalTemplateRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Name,
            ];

            DefaultOrder =
            [
                new OrderCriterion<TerminalTemplate>(c => c.Name, SortDirection.Ascending)
            ];
        }
    }
}
