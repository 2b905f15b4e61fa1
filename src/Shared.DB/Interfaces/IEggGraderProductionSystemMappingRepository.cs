/*
 * Contract for EggGraderProductionSystemMapping rows: the base operations plus listing those of
 * one egg grader id.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IEggGraderProductionSystemMappingRepository : IBaseEntityRepository<EggGraderProductionSystemMapping>
    {
        Task<List<EggGraderProductionSystemMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[] includes = null);
    }
}
