/*
 * Adds a lookup of a Vehicle by license plate, passing the plate and includes straight to the
 * vehicle repository; all other reads, writes and events come unchanged from the base class.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Services;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class VehicleService : BaseDBEntityService<Vehicle>, IVehicleService
    {
        /// <summary>
        /// Typed copy of the repository handed to the base, kept so the vehicle-specific query can
        /// be called.
        /// </summary>
        private readonly IVehicleRepository _vehicleRepository;
        public VehicleService(AppDbContext dbContext, IVehicleRepository vehicleRepository, IEntityEventStore entityEventStore) : base(dbContext, vehicleRepository, entityEventStore)
        {
            _vehicleRepository = vehicleRepository;
        }

        public async Task<Vehicle> FindByLicensePlateAsync(string licensePlate, string[]? includes = null)
        {
            return await _vehicleRepository.FindByLicensePlateAsync(licensePlate, includes);
        }
    }
}
