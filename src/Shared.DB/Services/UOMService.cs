/*
 * Adds a system base unit lookup: units are loaded with the base GetAllAsync defaults and filtered
 * in memory, returning the first with IsSystemBaseUnit set, or null when none is.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class UOMService : BaseDBEntityService<UOM>, IUOMService
    {
        public UOMService(AppDbContext dbContext, IUOMRepository uomRepository, IEntityEventStore entityEventStore) : base(dbContext, uomRepository, entityEventStore)
        {
        }

        public async Task<UOM?> GetSystemBaseUnitAsync(string[]? includes = null)
        {
            var uoms = await base.GetAllAsync();
            return uoms.FirstOrDefault(u => u.IsSystemBaseUnit);
        }
    }
}
