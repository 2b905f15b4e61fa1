using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    /// <summary>
    /// Declares no members beyond IBaseEntityRepository&lt;VersionInfo&gt;.
    /// </summary>
    public interface IVersionInfoRepository : IBaseEntityRepository<VersionInfo>
    {
    }
}
