using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    /// <summary>
    /// Declares no members beyond IBaseEntityRepository&lt;TerminalScreen&gt;.
    /// </summary>
    public interface ITerminalScreenRepository : IBaseEntityRepository<TerminalScreen>
    {
    }
}
