/*
 * Company repository contract with only the base entity operations.
 */
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ICompanyRepository : IBaseEntityRepository<Company>
    {
    }
}
