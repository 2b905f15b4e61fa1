/*
 * Provides PackSpecProduct records through the base entity service. It adds a lookup of the pack
 * spec product rows linked to one product.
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
    public class PackSpecProductService : BaseDBEntityService<PackSpecProduct>, IPackSpecProductService
    {
        /// <summary>
        /// Holds the same repository instance given to the base constructor, typed as the product
        /// repository so its product lookup can be called.
        /// </summary>
        private IPackSpecProductRepository _packSpecProductRepository;

        public PackSpecProductService(AppDbContext dbContext, IPackSpecProductRepository packSpecProductRepository, IEntityEventStore entityEventStore)
            : base(dbContext, packSpecProductRepository, entityEventStore)
        {
            _packSpecProductRepository = packSpecProductRepository;
        }
        /// <summary>
        /// Awaits the repository query and returns its list. The includes argument goes through as
        /// given, or null when not supplied.
        /// </summary>
        public async Task<List<PackSpecProduct>> GetByProductIdAsync(Guid productId, string[]? includes = null)
        {
            return await _packSpecProductRepository.GetByProductIdAsync(productId, includes);
        }
    }
}
