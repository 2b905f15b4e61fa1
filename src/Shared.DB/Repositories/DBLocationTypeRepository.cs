/*
 * Provides LocationType data access through the inherited base repository, with the constructor
 * setting only the SearchFields list to Id and Name.
 */
namespace Shared.DB.Repositories;

public class DBLocationTypeRepository : DBBaseEntityRepository<LocationType>, ILocationTypeRepository
{
    protected sealed override Expression<Func<LocationType, object>>[] SearchFields { get; init; }

    public DBLocationTypeRepository(
        AppDbContext dbContext) : base(dbContext)
    {
        this.SearchFields = [
            c => c.Id,
            c => c.Name];
    }
}
