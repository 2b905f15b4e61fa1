/*
 * Series repository contract with a nullable lookup by code.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ISeriesRepository : IBaseEntityRepository<Series>
    {
        Task<Series?> FindByCodeAsync(string code, string[]? includes = null);
    }
}
