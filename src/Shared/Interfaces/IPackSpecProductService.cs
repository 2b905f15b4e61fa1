/*
 * Read-only contract for PackSpecProduct entities: a full list and the list for one product id.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IPackSpecProductService
	{
		Task<List<PackSpecProduct>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<PackSpecProduct>> GetByProductIdAsync(Guid productId, string[]? includes = null);
	}
}
