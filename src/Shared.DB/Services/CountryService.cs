/*
 * Entity service for Country that adds a lookup by Iso2 code on top of BaseDBEntityService.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;

namespace Shared.DB.Services
{
    public class CountryService(
        AppDbContext dbContext,
        ICountryRepository countryRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<Country>(dbContext, countryRepository, entityEventStore)
    {
        /// <summary>
        /// The same repository instance passed to the base class, held under ICountryRepository so
        /// FindByIso2Async is reachable.
        /// </summary>
        private readonly ICountryRepository _countryRepository = countryRepository;

        public async Task<Country?> FindByIso2Async(string iso2, string[]? includes = null)
        {
            return await _countryRepository.FindByIso2Async(iso2, includes);
        }
    }
}
