/*
 * Keeps a terminal's stored printers in line with a submitted list of printer names. It deletes
 * and adds rows inside one transaction and returns the list as re-read after the commit.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services;

public class TerminalPrinterService(
    AppDbContext dbContext,
    ITerminalPrinterRepository terminalPrinterRepository,
    IEntityEventStore entityEventStore)
    : BaseDBEntityService<TerminalPrinter>(dbContext, terminalPrinterRepository, entityEventStore),
        ITerminalPrinterService
{
    protected readonly ITerminalPrinterRepository _terminalPrinterRepository = terminalPrinterRepository;


    /// <summary>
    /// Names are compared by exact, case-sensitive string equality. Example: with A and B stored
    /// and B and C submitted, A is deleted, C is added and B is left untouched. A name that is not
    /// yet stored but repeats in the list is added once per occurrence.
    /// </summary>
    public async Task<List<TerminalPrinter>> SyncAllAsync(Guid terminalId, List<string> printers)
    {
        // An exception rolls back both the deletions and the additions, and is then rethrown.
        using (var transaction = await _dbContext.Database.BeginTransactionAsync())
        {
            try
            {
                var terminalPrinters = await _terminalPrinterRepository.GetByTerminalIdAsync(terminalId);

                // Identify printers to remove
                var printersToRemove = terminalPrinters.Where(tp => !printers.Contains(tp.Name)).ToList();

                // Identify printers to add
                var currentPrinterNames = terminalPrinters.Select(tp => tp.Name).ToList();
                var terminalPrintersToAdd = printers
                    .Where(p => !currentPrinterNames.Contains(p))
                    .Select(p => new TerminalPrinter
                    {
                        TerminalId = terminalId,
                        Name = p
                    })
                    .ToList();

                // Apply removals
                foreach (var printerToRemove in printersToRemove)
                {
                    await _terminalPrinterRepository.DeleteAsync(printerToRemove);
                }

                // Add new printers
                foreach (var terminalPrinterToAdd in terminalPrintersToAdd)
                {
                    await _terminalPrinterRepository.AddAsync(terminalPrinterToAdd);
                }

                // Commit the transaction after all operations succeed
                await transaction.CommitAsync();

                // Re-read after the commit, so the result reflects the committed rows rather than
                // the in-memory lists.
                return await _terminalPrinterRepository.GetByTerminalIdAsync(terminalId);
            }
            catch
            {
                // Rollback the transaction in case of failure
                await transaction.RollbackAsync();
                throw;
            }
        }
    }
}
