/*
 * Country repository contract adding a nullable lookup by iso2 string.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ICountryRepository : IBaseEntityRepository<Country>
    {
        Task<Country?> FindByIso2Async(string iso2, string[]? includes = null);
    }
}
