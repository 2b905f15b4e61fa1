/*
 * Add, update, delete and read contract for BOM entities plus lookup by product; FindByIdAsync may
 * return null and DeleteAsync reports a bool.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IBOMService
	{
		Task<BOM?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<List<BOM>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<List<BOM>> GetByProductIdAsync(Guid productId, string[]? includes = null);
		Task<BOM> AddAsync(BOM entity);
		Task<BOM> UpdateAsync(BOM entity);
		Task<bool> DeleteAsync(BOM entity);
	}
}
