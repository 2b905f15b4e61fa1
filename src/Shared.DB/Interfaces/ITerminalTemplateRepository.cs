using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    /// <summary>
    /// Declares no members beyond IBaseEntityRepository&lt;TerminalTemplate&gt;.
    /// </summary>
    public interface ITerminalTemplateRepository : IBaseEntityRepository<TerminalTemplate>
    {
    }
}
