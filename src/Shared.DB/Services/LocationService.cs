/*
 * Entity service for Location that forwards filtered listing to the location repository and builds
 * a paginated result from a count query and a page query.
 */
using Shared.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class LocationService(
        AppDbContext dbContext,
        ILocationRepository locationRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<Location>(dbContext, locationRepository, entityEventStore),
            ILocationService
    {
        private readonly ILocationRepository _locationRepository = locationRepository;

        public async Task<List<Location>> GetAllAsync(LocationFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
        {
            return await _locationRepository.GetAllAsync(filter, includes, includeDeleted);
        }

        public async Task<PaginatedResult<Location>> GetPaginatedAsync(
            int pageNumber,
            int pageSize,
            string? search = null,
            LocationFilter? filter = null,
            string[]? includes = null)
        {
            // The count comes first, since the page count and the clamped page number are needed
            // before fetching the page.
            int totalItemCount = await _locationRepository.GetCountAsync(search, filter);

            // Example with pageSize 20: 45 items give ceil(2.25) = 3 pages; 0 items give 0, which
            // is raised to 1 so an empty result reports page 1 of 1.
            int totalPages = (int)Math.Ceiling((double)totalItemCount / pageSize);
            if (totalPages <= 0)
                totalPages = 1;
            // -1 asks for the last page; numbers beyond the last are cut to it (5 becomes 3
            // above), and 0 or other negatives become 1.
            if (pageNumber == -1)
                pageNumber = totalPages;
            pageNumber = Math.Min(pageNumber, totalPages);
            if (pageNumber < 1)
                pageNumber = 1;

            List<Location> items = await _locationRepository.GetPaginatedAsync(pageNumber, pageSize, search, filter, includes);

            return new PaginatedResult<Location>
            {
                Items = items,
                TotalPages = totalPages,
                CurrentPage = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount
            };
        }
    }
}
