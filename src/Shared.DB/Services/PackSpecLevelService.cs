/*
 * Provides PackSpecLevel records through the base entity service. It adds one lookup of the levels
 * that belong to a single pack spec, which it hands straight to the repository.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Shared.DB.Services
{
    public class PackSpecLevelService : BaseDBEntityService<PackSpecLevel>, IPackSpecLevelService
    {
        /// <summary>
        /// Reads the base class's _repository as the level repository. The cast holds because the
        /// constructor passes that same repository to the base.
        /// </summary>
        private IPackSpecLevelRepository _packSpecLevelRepository => (IPackSpecLevelRepository)_repository;

        public PackSpecLevelService(AppDbContext dbContext, IPackSpecLevelRepository packSpecLevelRepository, IEntityEventStore entityEventStore)
            : base(dbContext, packSpecLevelRepository, entityEventStore)
        {
        }

        /// <summary>
        /// The includes argument goes to the repository unchanged, and is null when omitted.
        /// </summary>
        public async Task<List<PackSpecLevel>> GetByPackSpecIdAsync(Guid packSpecId, string[]? includes = null)
        {
            return await _packSpecLevelRepository.GetByPackSpecIdAsync(packSpecId, includes);
        }
    }
}
