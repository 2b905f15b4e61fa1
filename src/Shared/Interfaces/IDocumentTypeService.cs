/*
 * Reads document types, either all or those updated since a given date.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IDocumentTypeService
	{
		Task<List<DocumentType>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<DocumentType>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
	}
}
