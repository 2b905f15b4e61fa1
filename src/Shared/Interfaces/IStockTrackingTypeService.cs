/*
 * Read-only contract for StockTrackingType entities: lookup by id and a full list.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IStockTrackingTypeService
	{
		Task<StockTrackingType?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<StockTrackingType>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
	}
}
