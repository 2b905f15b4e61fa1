using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IHandlingUnitRepository : IBaseEntityRepository<HandlingUnit>
    {
        Task<int> GetLastCounterAsync(Series series, Location location, DateTime date);
    }
}
