/*
 * Provides generic data access for one entity type derived from BaseDBEntity by passing reads and
 * writes to an injected repository. Adds, updates and deletes also raise an event on the injected
 * event store after the repository call returns. SaveAsync picks add or update from whether the
 * entity has an Id. SaveManyAsync does the same for a list inside one transaction on the shared
 * AppDbContext and raises a single summary event after commit. The two paging methods turn a total
 * count into a page count and clamp the requested page before asking the repository for that
 * page's items.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Shared.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Data.Common;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Shared.Events.Interfaces;
using Shared.Events;
using Shared.DB.Services;

namespace Shared.DB.Services
{
    public class BaseDBEntityService<TEntity> where TEntity : BaseDBEntity
    {
        /// <summary>
        /// Used here only to open the transaction in SaveManyAsync; the derived services below use
        /// it for their own transactions.
        /// </summary>
        protected readonly AppDbContext _dbContext;
        protected readonly IBaseEntityRepository<TEntity> _repository;
        protected readonly IEntityEventStore _entityEventStore;
        public BaseDBEntityService(AppDbContext dbContext, IBaseEntityRepository<TEntity> repository, IEntityEventStore entityEventStore)
        {
            _dbContext = dbContext;
            _repository = repository;
            _entityEventStore = entityEventStore;
        }
        public async Task<TEntity?> FindByIdAsync(Guid id, string[]? includes = null)
        {
            return await _repository.FindByIdAsync(id, includes);

        }
        public async Task<List<TEntity>> GetByIdsAsync(
            IEnumerable<Guid> ids,
            string[]? includes = null)
        {
            return await _repository.GetByIdsAsync(ids, includes);
        }

        public async Task<List<TEntity>> GetUpdatedSinceAsync(
            DateTime dateTime,
            string[]? includes = null,
            bool includeDeleted = false)
        {
            return await _repository.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
        }
        public async Task<List<TEntity>> GetAllAsync(
            string[]? includes = null,
            bool includeDeleted = false)
        {
            return await _repository.GetAllAsync(includes, includeDeleted);
        }

        public async Task<int> GetCountAsync(
            string? search = null)
        {
            return await _repository.GetCountAsync(search);
        }

        /// <summary>
        /// Counts with the same search text as the item query, so TotalItems and TotalPages match
        /// the filtered set. Example with 45 matches and pageSize 10: Ceiling(4.5) gives 5 pages,
        /// so a pageNumber of -1 means page 5, 9 is clamped to 5, and 0 or below becomes 1. With no
        /// matches Ceiling gives 0, which is raised to 1, so page 1 is still requested.
        /// </summary>
        public async Task<PaginatedResult<TEntity>> GetPaginatedAsync(
            int pageNumber,
            int pageSize,
            string? search = null,
            string[]? includes = null)
        {
            int totalItemCount = await _repository.GetCountAsync(search);

            int totalPages = (int)Math.Ceiling((double)totalItemCount / pageSize);
            if (totalPages <= 0)
                totalPages = 1;
            if (pageNumber == -1)
                pageNumber = totalPages;
            pageNumber = Math.Min(pageNumber, totalPages);
            if (pageNumber < 1)
                pageNumber = 1;
            List<TEntity> items = new List<TEntity>();
            try
            {
                items = await _repository.GetPaginatedAsync(pageNumber, pageSize, search, includes);
            }
            catch (Exception ex)
            {
                // The exception is written to the console and rethrown with a bare throw, so
                // callers still receive it with its original stack trace.
                System.Console.WriteLine(ex);
                throw;
            }

            return new PaginatedResult<TEntity>
            {
                Items = items,
                TotalPages = totalPages,
                CurrentPage = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount
            };

        }

        /// <summary>
        /// Uses the same count and clamping as GetPaginatedAsync; only the item query receives
        /// orderCriteria, since ordering does not change the count.
        /// </summary>
        public async Task<PaginatedResult<TEntity>> GetPaginated2Async(
            int pageNumber,
            int pageSize,
            string? search = null,
            List<OrderCriterion<TEntity>>? orderCriteria = null,
            string[]? includes = null)
        {
            int totalItemCount = await _repository.GetCountAsync(search);

            int totalPages = (int)Math.Ceiling((double)totalItemCount / pageSize);
            if (totalPages <= 0)
                totalPages = 1;
            if (pageNumber == -1)
                pageNumber = totalPages;
            pageNumber = Math.Min(pageNumber, totalPages);
            if (pageNumber < 1)
                pageNumber = 1;
            List<TEntity> items = new List<TEntity>();
            try
            {
                items = await _repository.GetPaginated2Async(pageNumber, pageSize, search, orderCriteria, includes);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                throw;
            }

            return new PaginatedResult<TEntity>
            {
                Items = items,
                TotalPages = totalPages,
                CurrentPage = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount
            };

        }
        public async Task<TEntity?> GetFirstAsync(
            List<OrderCriterion<TEntity>>? orderCriteria = null,
            string[]? includes = null)
        {
            return await _repository.GetFirstAsync(orderCriteria, includes);
        }

        public async Task<TEntity?> GetLastAsync(
            List<OrderCriterion<TEntity>>? orderCriteria = null,
            string[]? includes = null)
        {
            return await _repository.GetLastAsync(orderCriteria, includes);
        }

        public async Task<TEntity?> GetNextAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null,
            string[]? includes = null)
        {
            return await _repository.GetNextAsync(currentId, orderCriteria, includes);
        }

        public async Task<TEntity?> GetPreviousAsync(Guid currentId, List<OrderCriterion<TEntity>>? orderCriteria = null,
            string[]? includes = null)
        {
            return await _repository.GetPreviousAsync(currentId, orderCriteria, includes);
        }
        public virtual async Task<List<TEntity>> SyncManyAsync(List<TEntity> entities)
        {
            return await _repository.SyncManyAsync(entities);
        }
        /// <summary>
        /// The created event wraps the entity passed in, while the caller receives the repository's
        /// return value. The event is raised only after the repository call completes, so an add
        /// that throws raises nothing.
        /// </summary>
        public virtual async Task<TEntity> AddAsync(TEntity entity)
        {
            var result = await _repository.AddAsync(entity);
            await _entityEventStore.Raise(new EntityCreatedEvent<TEntity>(entity));
            return result;
        }
        public virtual async Task<TEntity> UpdateAsync(TEntity entity)
        {
            var result = await _repository.UpdateAsync(entity);
            await _entityEventStore.Raise(new EntityUpdatedEvent<TEntity>(entity));
            return result;
        }
        public async virtual Task<TEntity> SaveAsync(TEntity entity)
        {
            // An entity with no Id is treated as new. AddAsync and UpdateAsync are virtual, so a
            // subclass's save logic runs here as well.
            if (!entity.Id.HasValue)
            {
                return await AddAsync(entity);
            }
            return await UpdateAsync(entity);
        }
        /// <summary>
        /// Calls the repository directly rather than AddAsync or UpdateAsync, so subclass overrides
        /// and per-entity events are bypassed and one EntitiesChangedEvent is raised instead.
        /// Example: three entities, two without an Id, return (2, 1). An empty list commits an
        /// empty transaction and raises an event with zero counts.
        /// </summary>
        public async Task<(int createdCount, int updatedCount)> SaveManyAsync(List<TEntity> entities)
        {
            using var transaction = await _dbContext.Database.BeginTransactionAsync();

            try
            {
                var createdCount = 0;
                var updatedCount = 0;
                foreach (var entity in entities)
                {
                    if (!entity.Id.HasValue)
                    {
                        await _repository.AddAsync(entity);
                        createdCount++;
                    }
                    else
                    {
                        await _repository.UpdateAsync(entity);
                        updatedCount++;
                    }
                }
                await transaction.CommitAsync();
                await _entityEventStore.Raise(new EntitiesChangedEvent<TEntity>(createdCount, updatedCount));
                return (createdCount, updatedCount);
            }
            catch
            {
                // After a successful commit the context no longer has a current transaction, so if
                // raising the event fails the exception is rethrown without a rollback of the
                // committed rows. A failure inside the loop rolls back every change made so far.
                if (_dbContext.Database.CurrentTransaction != null)
                    await transaction.RollbackAsync();
                throw;
            }
        }
        /// <summary>
        /// The deleted event carries the entity passed in and is raised whatever bool the
        /// repository returns, as long as the call does not throw.
        /// </summary>
        public async Task<bool> DeleteAsync(TEntity entity)
        {
            var result = await _repository.DeleteAsync(entity);
            await _entityEventStore.Raise(new EntityDeletedEvent<TEntity>(entity));
            return result;
        }
    }
}
