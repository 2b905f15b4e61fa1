using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IEmployeeRepository : IBaseEntityRepository<Employee>
    {
    }
}
