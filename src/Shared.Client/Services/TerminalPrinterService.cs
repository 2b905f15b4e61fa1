/*
 * Gives the client access to terminal printers: both methods await the matching API hub call and
 * return its list unchanged, with no local state.
 */
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Shared.Client.Services
{
    public class TerminalPrinterService : ITerminalPrinterService
    {
        private readonly IApiClient _apiClient;

        public TerminalPrinterService(IApiClient apiClient)
        {
            _apiClient = apiClient;
        }

        public async Task<List<TerminalPrinter>> GetAllAsync(string[]? includes = null, bool asNoTracking = false)
        {
            return await _apiClient.Hub.TerminalPrinter_GetAllAsync(includes, asNoTracking);
        }

        /// <summary>
        /// Sends the terminal id with the list of printer strings in one hub call; unlike the other
        /// client services here, no entity event is raised afterwards.
        /// </summary>
        public async Task<List<TerminalPrinter>> SyncAllAsync(Guid terminalId, List<string> printers)
        {
            return await _apiClient.Hub.TerminalPrinter_SyncAllAsync(terminalId, printers);
        }
    }
}
