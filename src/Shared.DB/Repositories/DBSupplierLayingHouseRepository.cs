/*
 * Loads a supplier's laying houses as untracked entities, sorted by egg producer code ascending;
 * that code is also the one searchable field for the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBSupplierLayingHouseRepository : DBBaseEntityRepository<SupplierLayingHouse>, ISupplierLayingHouseRepository
    {
        protected sealed override Expression<Func<SupplierLayingHouse, object>>[] SearchFields { get; init; }

        public DBSupplierLayingHouseRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.EggProducerCode
            ];

            DefaultOrder =
            [
                new OrderCriterion<SupplierLayingHouse>(c => c.EggProducerCode, SortDirection.Ascending)
            ];
        }

        public async Task<List<SupplierLayingHouse>> GetBySupplierIdAsync(Guid supplierId, string[]? includes = null)
        {
            IQueryable<SupplierLayingHouse> query = _dbSet.AsQueryable().AsNoTracking();
            // Empty list when the supplier has none.
            query = query.Where(entity => entity.SupplierId == supplierId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    // Include strings are navigation paths resolved by EF Core, and a wrong name
                    // fails when the query runs.
                    query = query.Include(include);
                }
            }

            // The DefaultOrder set in the constructor applies here, so results are ordered by
            // EggProducerCode.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
