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
    public class DBCountryRepository : DBBaseEntityRepository<Country>, ICountryRepository
    {
        protected sealed override Expression<Func<Country, object>>[] SearchFields { get; init; }

        public DBCountryRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Search matches the term in Iso2 or Name, ignoring case.
            SearchFields =
            [
                c => c.Iso2,
                c => c.Name
            ];

            DefaultOrder =
            [
                new OrderCriterion<Country>(c => c.Name, SortDirection.Ascending)
            ];
        }

        public async Task<Country?> FindByIso2Async(string iso2, string[]? includes = null)
        {
            IQueryable<Country> query = _dbSet.AsQueryable().AsNoTracking();
            // Compares iso2 as given, without the trimming and lowercasing that ApplySearch does.
            // Gives null when nothing matches.
            query = query.Where(entity => entity.Iso2 == iso2);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            return await query.FirstOrDefaultAsync();
        }
    }
}
