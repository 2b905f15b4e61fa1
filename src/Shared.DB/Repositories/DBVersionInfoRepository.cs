/*
 * Internal repository for VersionInfo entities that gives the base class no search fields and no
 * default order, so all its behaviour is inherited.
 */
using System;
using System.Linq.Expressions;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    class DBVersionInfoRepository : DBBaseEntityRepository<VersionInfo>, IVersionInfoRepository
    {
        protected sealed override Expression<Func<VersionInfo, object>>[] SearchFields { get; init; }

        public DBVersionInfoRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields = [];
        }
    }
}
