/*
 * Read-only access to document type to status mappings: by id, all, by document type, or updated
 * since a date.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IDocumentTypeDocumentStatusMappingService
	{
		Task<DocumentTypeDocumentStatusMapping?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<DocumentTypeDocumentStatusMapping>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<DocumentTypeDocumentStatusMapping>> GetByDocumentTypeIdAsync(Guid documentTypeId, string[]? includes = null);
		/// <summary>
		/// includeDeleted defaults to false, as in the other since-date queries.
		/// </summary>
		Task<List<DocumentTypeDocumentStatusMapping>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
	}
}
