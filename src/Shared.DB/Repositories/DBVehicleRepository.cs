/*
 * Looks up vehicles. The base search matches model and license plate, and the default order is
 * license plate ascending. FindByLicensePlateAsync fetches one untracked vehicle by exact plate,
 * with optional eager loads.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBVehicleRepository : DBBaseEntityRepository<Vehicle>, IVehicleRepository
    {
        protected sealed override Expression<Func<Vehicle, object>>[] SearchFields { get; init; }

        public DBVehicleRepository(AppDbContext dbContext) : base(dbContext)
        {
            SearchFields =
            [
                c => c.Model,
                c => c.LicensePlate
            ];

            DefaultOrder =
            [
                new OrderCriterion<Vehicle>(c => c.LicensePlate, SortDirection.Ascending)
            ];
        }

        public async Task<Vehicle?> FindByLicensePlateAsync(string licensePlate, string[]? includes = null)
        {
            IQueryable<Vehicle> query = _dbSet.AsQueryable().AsNoTracking();
            // The equality runs in the database, so case and spacing follow the column's
            // comparison rules, not C# string equality.
            query = query.Where(entity => entity.LicensePlate == licensePlate);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Null when no vehicle has this plate.
            return await query.FirstOrDefaultAsync();
        }
    }
}
