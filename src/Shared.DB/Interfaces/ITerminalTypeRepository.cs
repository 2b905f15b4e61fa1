using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    /// <summary>
    /// Declares no members beyond IBaseEntityRepository&lt;TerminalType&gt;.
    /// </summary>
    public interface ITerminalTypeRepository : IBaseEntityRepository<TerminalType>
    {
    }
}
