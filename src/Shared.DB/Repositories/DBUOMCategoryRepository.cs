/*
 * Repository for UOMCategory entities that names Id and Name as the base search fields. It sets no
 * DefaultOrder of its own.
 */
using System;
using System.Linq.Expressions;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBUOMCategoryRepository : DBBaseEntityRepository<UOMCategory>, IUOMCategoryRepository
    {
        protected sealed override Expression<Func<UOMCategory, object>>[] SearchFields { get; init; }

        public DBUOMCategoryRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Id,
                c => c.Name
            ];
        }
    }
}
