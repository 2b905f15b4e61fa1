/*
 * Repository for DocumentType entities that takes its data access from the base repository and
 * declares Id and Description as its search fields.
 */
using System.Linq.Expressions;

namespace Shared.DB.Repositories
{
    public class DBDocumentTypeRepository(Shared.Data.DbContexts.AppDbContext dbContext) : DBBaseEntityRepository<Shared.Data.Entities.DocumentType>(dbContext), Shared.DB.Interfaces.IDocumentTypeRepository
    {
        protected override Expression<Func<Shared.Data.Entities.DocumentType, object>>[] SearchFields { get; init; } = [
            c => c.Id,
            c => c.Description
        ];
    }
}
