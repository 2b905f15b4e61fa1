using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ICountryRepository : IBaseEntityRepository<Country>
    {
    }
}
