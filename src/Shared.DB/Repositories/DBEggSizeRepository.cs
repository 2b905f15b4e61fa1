/*
 * Gives EggSize data access through the inherited base repository, with the constructor setting Id
 * and Name as its SearchFields.
 */
namespace Shared.DB.Repositories;

public class DBEggSizeRepository : DBBaseEntityRepository<EggSize>, IEggSizeRepository
{
    protected sealed override Expression<Func<EggSize, object>>[] SearchFields { get; init; }

    public DBEggSizeRepository(AppDbContext dbContext) : base(dbContext)
    {
        this.SearchFields =
        [
            c => c.Id,
            c => c.Name
        ];
    }
}
