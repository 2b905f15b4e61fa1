/*
 * Looks up terminals, either one by exact code or all terminals whose terminal type has a given
 * code. Each result is untracked and can have eager loads. The constructor gives the base
 * repository the search fields and a default sort by name.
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
    public class DBTerminalRepository : DBBaseEntityRepository<Terminal>, ITerminalRepository
    {
        protected sealed override Expression<Func<Terminal, object>>[] SearchFields { get; init; }

        public DBTerminalRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Code,
                c => c.Name
            ];

            DefaultOrder =
            [
                new OrderCriterion<Terminal>(c => c.Name, SortDirection.Ascending)
            ];
        }

        public async Task<Terminal?> FindByCodeAsync(string code, string[]? includes = null)
        {
            IQueryable<Terminal> query = _dbSet.AsQueryable().AsNoTracking();
            // Exact match on the code. The query sets no order, so if several rows match, the
            // database decides which one is returned.
            query = query.Where(entity => entity.Code == code);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    // Each entry is a navigation path string for Include; null loads nothing
                    // extra.
                    query = query.Include(include);
                }
            }

            return await query.FirstOrDefaultAsync();
        }

        public async Task<List<Terminal>> GetByTerminalTypeCodeAsync(string terminalTypeCode, string[]? includes = null)
        {
            IQueryable<Terminal> query = _dbSet.AsQueryable().AsNoTracking();
            // Terminals with no TerminalType are left out by the null check.
            query = query.Where(entity => entity.TerminalType != null && entity.TerminalType.Code == terminalTypeCode);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Returns an empty list, not null, when no terminal matches.
            return await query.ToListAsync();
        }
    }
}
