/*
 * Lot repository contract adding lookup by code and LotFilter overloads of the list, last-update
 * and changed-since queries; its LotFilter list overload, unlike the base one, has no
 * includeDeleted switch.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
    public interface ILotRepository : IBaseEntityRepository<Lot>
    {
        Task<Lot> FindByCodeAsync(string code, string[] includes = null);
        Task<List<Lot>> GetAllAsync(LotFilter filter = null, string[] includes = null);
        Task<DateTime?> GetLastUpdatedAtAsync(LotFilter filter = null, bool includeDeleted = false);
        Task<List<Lot>> GetUpdatedSinceAsync(DateTime dateTime, LotFilter filter = null, string[] includes = null, bool includeDeleted = false);
    }
}
