using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    /// <summary>
    /// Declares no members beyond IBaseEntityRepository&lt;TerminalTemplateScreen&gt;.
    /// </summary>
    public interface ITerminalTemplateScreenRepository : IBaseEntityRepository<TerminalTemplateScreen>
    {
    }
}
