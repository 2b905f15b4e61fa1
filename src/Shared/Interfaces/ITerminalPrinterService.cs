/*
 * Contract to list TerminalPrinter entities and to sync one terminal's list of printer names.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface ITerminalPrinterService
	{
		Task<List<TerminalPrinter>> GetAllAsync(string[]? includes = null, bool asNoTracking = false);
		Task<List<TerminalPrinter>> SyncAllAsync(Guid terminalId, List<string> printers);
	}
}
