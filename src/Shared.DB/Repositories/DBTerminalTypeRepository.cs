/*
 * Repository for TerminalType that adds no queries of its own and sets Code as both its single
 * searchable field and its ascending default sort key.
 */
using System;
using System.Linq.Expressions;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBTerminalTypeRepository : DBBaseEntityRepository<TerminalType>, ITerminalTypeRepository
    {
        protected sealed override Expression<Func<TerminalType, object>>[] SearchFields { get; init; }

        public DBTerminalTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Code
            ];

            DefaultOrder =
            [
                new OrderCriterion<TerminalType>(c => c.Code, SortDirection.Ascending)
            ];
        }
    }
}
