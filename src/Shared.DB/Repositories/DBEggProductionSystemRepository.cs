/*
 * Provides EggProductionSystem data access through the inherited base repository; its constructor
 * only sets the SearchFields list to the entity's Id and Name.
 */
namespace Shared.DB.Repositories;

public class DBEggProductionSystemRepository : DBBaseEntityRepository<EggProductionSystem>, IEggProductionSystemRepository
{
    protected sealed override Expression<Func<EggProductionSystem, object>>[] SearchFields { get; init; }

    public DBEggProductionSystemRepository(AppDbContext dbContext) : base(dbContext)
    {
        this.SearchFields =
        [
            c => c.Id,
            c => c.Name
        ];
    }
}
