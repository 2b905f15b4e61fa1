/*
 * Lists allocations belonging to one document line id.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IDocumentLineAllocationService
	{
		Task<List<DocumentLineAllocation>> GetByDocumentLineIdAsync(Guid documentLineId, string[]? includes = null);
	}
}
