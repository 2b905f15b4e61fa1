using System;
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
    public class DBEmployeeRepository : DBBaseEntityRepository<Employee>, IEmployeeRepository
    {
        protected sealed override Expression<Func<Employee, object>>[] SearchFields { get; init; }

        public DBEmployeeRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Code,
                c => c.Name,
                c => c.WorkEmail
            ];

            // Listings from the base repository come back sorted by employee name, A to Z.
            DefaultOrder =
            [
                new OrderCriterion<Employee>(c => c.Name, SortDirection.Ascending)
            ];
        }

        public async Task<Employee?> FindByCodeAsync(string code, string[]? includes = null)
        {
            IQueryable<Employee> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.Code == code);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Null when no employee has this exact code. The comparison runs in the database, so
            // case sensitivity follows its collation.
            return await query.FirstOrDefaultAsync();
        }
    }
}
