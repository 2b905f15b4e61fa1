using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface ITerminalPrinterRepository : IBaseEntityRepository<TerminalPrinter>
    {
        /// <summary>
        /// Result is a non-nullable list; includes names navigation paths to load eagerly.
        /// </summary>
        Task<List<TerminalPrinter>> GetByTerminalIdAsync(Guid terminalId, string[]? includes = null);
    }
}
