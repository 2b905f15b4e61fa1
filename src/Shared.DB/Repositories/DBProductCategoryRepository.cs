/*
 * Provides ProductCategory data access through the inherited base repository; the constructor only
 * sets its SearchFields list to the entity's Id and Name.
 */
namespace Shared.DB.Repositories;

public class DBProductCategoryRepository : DBBaseEntityRepository<ProductCategory>, IProductCategoryRepository
{
    protected sealed override Expression<Func<ProductCategory, object>>[] SearchFields { get; init; }

    public DBProductCategoryRepository(AppDbContext dbContext) : base(dbContext)
    {
        this.SearchFields =
        [
            c => c.Id,
            c => c.Name
        ];
    }
}
