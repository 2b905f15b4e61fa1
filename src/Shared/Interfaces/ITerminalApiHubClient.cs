/*
 * Declares label and document print requests, each returning a bool.
 */
namespace Shared.Interfaces
{
	public interface ITerminalApiHubClient
	{
		Task<bool> Terminal_PrintLabelsAsync(Guid documentId, string printer, string reportId, int numCopies);
		Task<bool> Terminal_PrintDocumentAsync(Guid documentId, string printer, string reportId, int numCopies);
	}
}
