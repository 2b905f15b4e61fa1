using System;
using System.Linq.Expressions;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBCompanyRepository : DBBaseEntityRepository<Company>, ICompanyRepository
    {
        protected sealed override Expression<Func<Company, object>>[] SearchFields { get; init; }

        public DBCompanyRepository(AppDbContext dbContext) : base(dbContext)
        {
            // No search fields, so search text is ignored. With no DefaultOrder, lists sort by
            // CreatedAt, then by Id.
            SearchFields = [];
        }
    }
}
