using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    /// <summary>
    /// Declares no members beyond IBaseEntityRepository&lt;UOM&gt;.
    /// </summary>
    public interface IUOMRepository : IBaseEntityRepository<UOM>
    {
    }
}
