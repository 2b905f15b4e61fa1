using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBDocumentTypeDocumentStatusMappingRepository : DBBaseEntityRepository<DocumentTypeDocumentStatusMapping>, IDocumentTypeDocumentStatusMappingRepository
    {
        protected sealed override Expression<Func<DocumentTypeDocumentStatusMapping, object>>[] SearchFields { get; init; }

        public DBDocumentTypeDocumentStatusMappingRepository(AppDbContext dbContext) : base(dbContext)
        {
            // Empty array, so this entity has no text-searchable columns.
            SearchFields = [];
        }

        /// <summary>
        /// Returns an empty list, not null, when the document type has no status mappings.
        /// </summary>
        public async Task<List<DocumentTypeDocumentStatusMapping>> GetByDocumentTypeIdAsync(Guid documentTypeId, string[]? includes = null)
        {
            IQueryable<DocumentTypeDocumentStatusMapping> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.DocumentTypeId == documentTypeId);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Ordering uses DefaultOrder, which this class never sets, so it is whatever the base
            // repository provides.
            query = ApplyOrderCriteria(query, DefaultOrder);

            return await query.ToListAsync();
        }
    }
}
