/*
 * Entity service for EggGraderProductionSystemMapping that adds a lookup of every mapping for one
 * egg grader, forwarded to its repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class EggGraderProductionSystemMappingService(
        AppDbContext dbContext,
        IEggGraderProductionSystemMappingRepository eggGraderProductionSystemMappingRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<EggGraderProductionSystemMapping>(dbContext, eggGraderProductionSystemMappingRepository, entityEventStore),
            IEggGraderProductionSystemMappingService
    {
        /// <summary>
        /// The same instance as the base class's repository, typed so GetByEggGraderIdAsync can be
        /// called.
        /// </summary>
        private readonly IEggGraderProductionSystemMappingRepository _eggGraderProductionSystemMappingRepository = eggGraderProductionSystemMappingRepository;

        public async Task<List<EggGraderProductionSystemMapping>> GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null)
        {
            // The id and includes are handed on unchanged.
            return await _eggGraderProductionSystemMappingRepository.GetByEggGraderIdAsync(eggGraderId, includes);
        }
    }
}
