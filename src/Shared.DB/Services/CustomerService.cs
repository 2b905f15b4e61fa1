/*
 * Entity service for Customer that adds lookups by code and by VAT number, each forwarded
 * unchanged to the customer repository.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class CustomerService(
        AppDbContext dbContext,
        ICustomerRepository customerRepository,
        IEntityEventStore entityEventStore)
        : BaseDBEntityService<Customer>(dbContext, customerRepository, entityEventStore),
            ICustomerService
    {
        /// <summary>
        /// The same instance as the base class's repository, typed as ICustomerRepository for the
        /// extra lookups.
        /// </summary>
        private readonly ICustomerRepository _customerRepository = customerRepository;

        public async Task<Customer?> FindByCodeAsync(string code, string[]? includes = null)
        {
            return await _customerRepository.FindByCodeAsync(code, includes);
        }

        /// <summary>
        /// Whatever the repository returns, including null, passes through.
        /// </summary>
        public async Task<Customer?> FindByVatNumberAsync(string vatNumber, string[]? includes = null)
        {
            return await _customerRepository.FindByVatNumberAsync(vatNumber, includes);
        }
    }
}
