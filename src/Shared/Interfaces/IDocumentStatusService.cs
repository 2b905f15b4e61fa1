/*
 * Reads document statuses by code, all at once, or updated since a date, with optional includes
 * and deleted rows.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IDocumentStatusService
	{
		Task<DocumentStatus?> FindByCodeAsync(string code, string[]? includes = null);
		Task<List<DocumentStatus>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<DocumentStatus>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
	}
}
