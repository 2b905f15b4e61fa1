using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ICustomerRepository : IBaseEntityRepository<Customer>
    {
    }
}
