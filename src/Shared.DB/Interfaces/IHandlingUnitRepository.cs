/*
 * HandlingUnit repository contract that adds a lookup by label code and HandlingUnitFilter
 * overloads of the list, last-update and changed-since queries.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Shared.DB.Interfaces
{
    public interface IHandlingUnitRepository : IBaseEntityRepository<HandlingUnit>
    {
        /// <summary>
        /// Returns an int counter for a series, location and date, taking entity objects rather
        /// than ids.
        /// </summary>
        Task<int> GetLastCounterAsync(Series series, Location location, DateTime date);
        Task<HandlingUnit?> FindByLabelCodeAsync(string labelCode, string[]? includes = null);
        Task<List<HandlingUnit>> GetAllAsync(HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
        Task<DateTime?> GetLastUpdatedAtAsync(HandlingUnitFilter? filter = null, bool includeDeleted = false);
        Task<List<HandlingUnit>> GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false);
    }
}
