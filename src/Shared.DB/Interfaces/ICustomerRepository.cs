/*
 * Customer repository contract; beyond the base operations it finds a single nullable customer by
 * code or by VAT number.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ICustomerRepository : IBaseEntityRepository<Customer>
    {
        Task<Customer?> FindByCodeAsync(string code, string[]? includes = null);
        Task<Customer?> FindByVatNumberAsync(string vatNumber, string[]? includes = null);
    }
}
