/*
 * Provides ProductType data access through the inherited base repository, setting only Name as its
 * SearchFields, without Id.
 */
namespace Shared.DB.Repositories;

public class DBProductTypeRepository : DBBaseEntityRepository<ProductType>, IProductTypeRepository
{
    protected sealed override Expression<Func<ProductType, object>>[] SearchFields { get; init; }

    public DBProductTypeRepository(AppDbContext dbContext) : base(dbContext)
    {
        this.SearchFields = [d => d.Name];
    }
}
