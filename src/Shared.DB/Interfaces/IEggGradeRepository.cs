/*
 * EggGrade repository contract, identical to the base entity operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IEggGradeRepository : IBaseEntityRepository<EggGrade>
    {
    }
}
