/*
 * Repository for StockTrackingType that relies on the base class for all queries and only sets
 * Code as both the searchable field and the ascending default sort key.
 */
using System;
using System.Linq.Expressions;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBStockTrackingTypeRepository : DBBaseEntityRepository<StockTrackingType>, IStockTrackingTypeRepository
    {
        protected sealed override Expression<Func<StockTrackingType, object>>[] SearchFields { get; init; }

        public DBStockTrackingTypeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Code
            ];

            DefaultOrder =
            [
                new OrderCriterion<StockTrackingType>(c => c.Code, SortDirection.Ascending)
            ];
        }
    }
}
