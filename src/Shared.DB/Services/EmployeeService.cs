/*
 * Entity service for Employee that adds a lookup by code, forwarded unchanged to the employee
 * repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class EmployeeService(
        AppDbContext dbContext,
        IEmployeeRepository employeeRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<Employee>(dbContext, employeeRepository, entityEventStore),
            IEmployeeService
    {
        /// <summary>
        /// The repository also given to the base class, held as IEmployeeRepository for
        /// FindByCodeAsync.
        /// </summary>
        private readonly IEmployeeRepository _employeeRepository = employeeRepository;

        public async Task<Employee?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _employeeRepository.FindByCodeAsync(code, includes);
        }
    }
}
