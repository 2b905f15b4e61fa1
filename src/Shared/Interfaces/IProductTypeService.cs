/*
 * Read-only contract offering just a full list of ProductType entities.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IProductTypeService
	{
		Task<List<ProductType>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
	}
}
