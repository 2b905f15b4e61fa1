using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    /// <summary>
    /// Declares no members beyond IBaseEntityRepository&lt;UOMCategory&gt;.
    /// </summary>
    public interface IUOMCategoryRepository : IBaseEntityRepository<UOMCategory>
    {
    }
}
