/*
 * Repository for Driver entities that takes its data access from the base repository and declares
 * Id and Name as its search fields.
 */
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    public class DBDriverRepository(Shared.Data.DbContexts.AppDbContext dbContext) : DBBaseEntityRepository<Shared.Data.Entities.Driver>(dbContext), Shared.DB.Interfaces.IDriverRepository
    {
        protected override Expression<Func<Shared.Data.Entities.Driver, object>>[] SearchFields { get; init; } = [
            c => c.Id,
            c => c.Name
        ];
    }
}
