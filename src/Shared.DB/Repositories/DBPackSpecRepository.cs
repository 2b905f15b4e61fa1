using Microsoft.EntityFrameworkCore;
using Shared.DB.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// Database repository implementation for PackSpec entities.
    /// Extends the base repository with PackSpec-specific search fields and operations.
    /// </summary>
    public class DBPackSpecRepository : DBBaseEntityRepository<PackSpec>, IPackSpecRepository
    {
        public DBPackSpecRepository(AppDbContext dbContext)
            : base(dbContext)
        {
            // Assigns the inherited SearchFields instead of overriding it as the other
            // repositories do; only Name is searchable.
            SearchFields =
            [
                ps => ps.Name,
            ];
        }

    }
}
