/*
 * Provides EggGrade data access through the shared base repository, adding only a SearchFields
 * list made of Id and Name.
 */
namespace Shared.DB.Repositories;

public class DBEggGradeRepository : DBBaseEntityRepository<EggGrade>, IEggGradeRepository
{
    protected sealed override Expression<Func<EggGrade, object>>[] SearchFields { get; init; }

    public DBEggGradeRepository(AppDbContext dbContext) : base(dbContext)
    {
        this.SearchFields =
        [
            c => c.Id,
            c => c.Name
        ];
    }
}
