/*
 * Loads the printers of one terminal as untracked entities, sorted by Name ascending; Name is also
 * the only searchable field for the base class.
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
    public class DBTerminalPrinterRepository : DBBaseEntityRepository<TerminalPrinter>, ITerminalPrinterRepository
    {
        protected sealed override Expression<Func<TerminalPrinter, object>>[] SearchFields { get; init; }

        public DBTerminalPrinterRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Name
            ];

            // GetByTerminalIdAsync applies this order, so a terminal's printers are listed
            // alphabetically by name.
            DefaultOrder =
            [
                new OrderCriterion<TerminalPrinter>(c => c.Name, SortDirection.Ascending)
            ];
        }

        public async Task<List<TerminalPrinter>> GetByTerminalIdAsync(Guid terminalId, string[]? includes = null)
        {
            IQueryable<TerminalPrinter> query = _dbSet.AsQueryable().AsNoTracking();
            // A terminal with no printers gives an empty list.
            query = query.Where(entity => entity.TerminalId == terminalId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    // A null includes array skips this loop; each string is a navigation path.
                    query = query.Include(include);
                }
            }

            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
