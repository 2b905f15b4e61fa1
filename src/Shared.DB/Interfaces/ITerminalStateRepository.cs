using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    /// <summary>
    /// Declares no members beyond IBaseEntityRepository&lt;TerminalState&gt;.
    /// </summary>
    public interface ITerminalStateRepository : IBaseEntityRepository<TerminalState>
    {
    }
}
