using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IVehicleRepository : IBaseEntityRepository<Vehicle>
    {
        /// <summary>
        /// Nullable result: callers must handle a plate with no vehicle.
        /// </summary>
        Task<Vehicle?> FindByLicensePlateAsync(string licensePlate, string[]? includes = null);
    }
}
