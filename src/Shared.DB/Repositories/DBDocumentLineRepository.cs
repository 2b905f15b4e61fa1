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
    public class DBDocumentLineRepository : DBBaseEntityRepository<DocumentLine>, IDocumentLineRepository
    {
        protected sealed override Expression<Func<DocumentLine, object>>[] SearchFields { get; init; }

        public DBDocumentLineRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Search matches Description, ProductReference, SSCC or GTIN, ignoring case.
            SearchFields =
            [
                c => c.Description,
                c => c.ProductReference,
                c => c.SSCC,
                c => c.GTIN
            ];

            // Id breaks ties between lines that share a LineNumber.
            DefaultOrder =
            [
                new OrderCriterion<DocumentLine>(c => c.LineNumber, SortDirection.Ascending)
            ];
        }

        public async Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null)
        {
            IQueryable<DocumentLine> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.DocumentId == documentId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Ordering goes on after the Include calls; an unknown document gives an empty list.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
