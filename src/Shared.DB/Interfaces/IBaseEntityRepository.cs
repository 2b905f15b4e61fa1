/*
 * Generic asynchronous repository contract that each repository interface here extends, except the
 * inventory one, limited to types derived from BaseDBEntity. It covers single and batch lookup,
 * change and paging queries, ordered navigation and single writes.
 */
using Shared.Data.Common;
using Shared.Data.Entities;

namespace Shared.DB.Interfaces
{
    public interface IBaseEntityRepository<T> where T : BaseDBEntity
    {
        Task<T?> FindByIdAsync(Guid id, string[]? includes = null);
        Task<List<T>> GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null);
        Task<List<T>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false);
        Task<List<T>> GetAllAsync(string[]? includes = null, bool includeDeleted = false);
        /// <summary>
        /// Shares the optional search argument with both paginated reads, which return plain lists
        /// with no total, so a caller wanting a page count asks here separately.
        /// </summary>
        Task<int> GetCountAsync(string? search = null);
        Task<List<T>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null);
        Task<List<T>> GetPaginated2Async(int pageNumber, int pageSize, string? search = null, List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null);
        Task<T?> GetFirstAsync(List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null);
        Task<T?> GetLastAsync(List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null);
        /// <summary>
        /// Next and previous take the current row's id along with the optional ordering.
        /// </summary>
        Task<T?> GetNextAsync(Guid currentId, List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null);
        Task<T?> GetPreviousAsync(Guid currentId, List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null);
        Task<List<T>> SyncManyAsync(List<T> entities);
        Task<T> AddAsync(T entity);
        Task<T> UpdateAsync(T entity);
        Task<bool> DeleteAsync(T entity);
    }
}
