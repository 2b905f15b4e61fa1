using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ITerminalRepository : IBaseEntityRepository<Terminal>
    {
        Task<Terminal?> FindByCodeAsync(string code, string[]? includes = null);
        /// <summary>
        /// Filters by the terminal type's code, not by its id.
        /// </summary>
        Task<List<Terminal>> GetByTerminalTypeCodeAsync(string terminalTypeCode, string[]? includes = null);
    }
}
