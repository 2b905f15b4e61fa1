/*
 * Declares the data access contract for User entities: lookups by id, username and PIN code, a PIN
 * code existence check, full, updated-since and paged lists, ordered navigation and single-entity
 * writes.
 */
using Shared.Common;
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IUserService
	{
		Task<List<User>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
		Task<User?> FindByIdAsync(Guid id, string[]? includes = null);
		Task<User?> FindByUsernameAsync(string username, string[]? includes = null);
		Task<User?> FindByPinCodeAsync(string pinCode, string[]? includes = null);
		/// <summary>
		/// userId is nullable but has no default, so every caller passes it, possibly as null.
		/// </summary>
		Task<bool> PinCodeExistsAsync(string pinCode, Guid? userId);
		Task<List<User>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
		Task<PaginatedResult<User>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
		Task<User?> GetFirstAsync(List<OrderCriterion<User>>? orderCriteria = null, string[]? includes = null);
		Task<User?> GetLastAsync(List<OrderCriterion<User>>? orderCriteria = null, string[]? includes = null);
		/// <summary>
		/// Needs the current user's id besides the optional order criteria; GetPreviousAsync has
		/// the same shape.
		/// </summary>
		Task<User?> GetNextAsync(Guid currentId, List<OrderCriterion<User>>? orderCriteria = null, string[]? includes = null);
		Task<User?> GetPreviousAsync(Guid currentId, List<OrderCriterion<User>>? orderCriteria = null, string[]? includes = null);
		Task<User> AddAsync(User entity);
		Task<User> UpdateAsync(User entity);
		Task<bool> DeleteAsync(User entity);
	}
}
