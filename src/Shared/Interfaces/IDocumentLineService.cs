/*
 * Reads a document's lines and adds or updates single lines; it declares no delete.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IDocumentLineService
	{
		Task<List<DocumentLine>> GetByDocumentIdAsync(Guid documentId, string[]? includes = null);
		Task<DocumentLine> AddAsync(DocumentLine entity);
		Task<DocumentLine> UpdateAsync(DocumentLine entity);
	}
}
