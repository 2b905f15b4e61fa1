using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    /// <summary>
    /// All reads here use no tracking. A write attaches the entity only for its own
    /// SaveChangesAsync and detaches it afterwards, so the context keeps no entity tracked between
    /// calls.
    /// </summary>
    public abstract class DBBaseEntityRepository<T> : IBaseEntityRepository<T> where T : BaseDBEntity
    {
        protected readonly AppDbContext _dbContext;
        protected readonly DbSet<T> _dbSet;

        /// <summary>
        /// Only string, enum and value-type fields can be searched; fields of any other reference
        /// type are skipped.
        /// </summary>
        protected virtual Expression<Func<T, object>>[] SearchFields { get; init; } = [];

        /// <summary>
        /// When empty, lists sort by CreatedAt, then by Id.
        /// </summary>
        protected List<OrderCriterion<T>> DefaultOrder { get; set; } = [];

        protected DBBaseEntityRepository(AppDbContext dbContext)
        {
            _dbContext = dbContext;
            _dbSet = dbContext.Set<T>();
        }

        public virtual async Task<T?> FindByIdAsync(Guid id, string[]? includes = null)
        {
            var query = ApplyIncludes(_dbSet.AsNoTracking(), includes);
            return await query.FirstOrDefaultAsync(e => e.Id == id);
        }

        public virtual async Task<List<T>> GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null)
        {
            // The ids are cast to Guid? to match the nullable Id column. Duplicates are dropped,
            // and an empty input gives an empty list.
            var idList = ids.Select(id => (Guid?)id).Distinct().ToList();
            var query = ApplyIncludes(_dbSet.AsNoTracking(), includes);
            return await query.Where(e => idList.Contains(e.Id)).ToListAsync();
        }

        public virtual async Task<List<T>> GetAllAsync(string[]? includes = null, bool includeDeleted = false)
        {
            var query = ApplyIncludes(_dbSet.AsNoTracking(), includes);
            if (includeDeleted)
                query = query.IgnoreQueryFilters();
            return await ApplyOrderCriteria(query, DefaultOrder).ToListAsync();
        }

        public virtual async Task<List<T>> GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
        {
            // The test uses >=, so a row updated exactly at dateTime is returned again. The result
            // is not sorted.
            var query = ApplyIncludes(_dbSet.AsNoTracking(), includes).Where(e => e.UpdatedAt >= dateTime);
            if (includeDeleted)
                query = query.IgnoreQueryFilters();
            return await query.ToListAsync();
        }

        public virtual async Task<int> GetCountAsync(string? search = null)
        {
            // Counts with the same search as GetPaginatedAsync; includes do not change the count.
            return await ApplySearch(_dbSet.AsNoTracking(), search).CountAsync();
        }

        public virtual async Task<List<T>> GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
        {
            return await GetPaginated2Async(pageNumber, pageSize, search, null, includes);
        }

        public virtual async Task<List<T>> GetPaginated2Async(int pageNumber, int pageSize, string? search = null, List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null)
        {
            var query = ApplySearch(ApplyIncludes(_dbSet.AsNoTracking(), includes), search);
            // A pageNumber below 1 is treated as 1. For example, page 3 with size 20 skips 40
            // rows. A pageSize of 0 gives an empty list.
            return await ApplyOrderCriteria(query, CriteriaOrDefault(orderCriteria))
                .Skip(Math.Max(pageNumber - 1, 0) * pageSize)
                .Take(pageSize)
                .ToListAsync();
        }

        public virtual async Task<T?> GetFirstAsync(List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null)
        {
            var query = ApplyIncludes(_dbSet.AsNoTracking(), includes);
            return await Order(query, CriteriaOrDefault(orderCriteria), false).FirstOrDefaultAsync();
        }

        public virtual async Task<T?> GetLastAsync(List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null)
        {
            var query = ApplyIncludes(_dbSet.AsNoTracking(), includes);
            // Reverse flips every key, Id included, so this returns the final row of the very
            // ordering GetFirstAsync uses.
            return await Order(query, CriteriaOrDefault(orderCriteria), true).FirstOrDefaultAsync();
        }

        public virtual async Task<T?> GetNextAsync(Guid currentId, List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null)
        {
            // Moves one step forward in the same ordering that GetFirstAsync and GetLastAsync use.
            return await GetNeighbourAsync(currentId, orderCriteria, includes, 1);
        }

        public virtual async Task<T?> GetPreviousAsync(Guid currentId, List<OrderCriterion<T>>? orderCriteria = null, string[]? includes = null)
        {
            return await GetNeighbourAsync(currentId, orderCriteria, includes, -1);
        }

        public virtual async Task<T> AddAsync(T entity)
        {
            // An id supplied by the caller is kept. Both timestamps are always overwritten with
            // local time.
            entity.Id ??= Guid.NewGuid();
            var now = DateTime.Now;
            entity.CreatedAt = now;
            entity.UpdatedAt = now;
            await SaveRootAsync(entity, EntityState.Added);
            return entity;
        }

        public virtual async Task<T> UpdateAsync(T entity)
        {
            // CreatedAt is left as stored, because SaveRootAsync excludes it from the UPDATE.
            entity.UpdatedAt = DateTime.Now;
            await SaveRootAsync(entity, EntityState.Modified);
            return entity;
        }

        public virtual async Task<T> AddOrUpdateAsync(T entity)
        {
            // IgnoreQueryFilters lets a soft-deleted row with the same id be updated rather than
            // inserted again under an existing key.
            if (entity.Id.HasValue && await _dbSet.IgnoreQueryFilters().AnyAsync(e => e.Id == entity.Id))
                return await UpdateAsync(entity);
            return await AddAsync(entity);
        }

        public virtual async Task<bool> DeleteAsync(T entity)
        {
            // Without an id there is no row to mark, so the method returns false.
            if (!entity.Id.HasValue)
                return false;

            var now = DateTime.Now;
            entity.IsDeleted = true;
            entity.DeletedAt = now;
            entity.UpdatedAt = now;

            DetachOtherInstance(entity);
            var entry = _dbContext.Entry(entity);
            // The entry is set to Unchanged with only three properties marked, so the UPDATE
            // writes just the delete flags. Any other change on the entity is not saved.
            entry.State = EntityState.Unchanged;
            entry.Property(e => e.IsDeleted).IsModified = true;
            entry.Property(e => e.DeletedAt).IsModified = true;
            entry.Property(e => e.UpdatedAt).IsModified = true;
            try
            {
                await _dbContext.SaveChangesAsync();
            }
            finally
            {
                // The entity is detached even if the save throws.
                entry.State = EntityState.Detached;
            }
            return true;
        }

        // Upsert of entities coming from another terminal: new ones are added (keeping their id and dates; now when they have none),
        // existing ones are updated (keeping the incoming UpdatedAt) only when the incoming copy is newer than the stored one.
        public virtual async Task<List<T>> SyncManyAsync(List<T> entities)
        {
            // A transaction is opened only when none is active. Inside a caller's transaction,
            // commit and rollback are left to the caller.
            var transaction = _dbContext.Database.CurrentTransaction == null
                ? await _dbContext.Database.BeginTransactionAsync()
                : null;
            try
            {
                var result = new List<T>();
                foreach (var entity in entities)
                {
                    var stored = entity.Id.HasValue
                        ? await _dbSet.IgnoreQueryFilters().AsNoTracking()
                            .Where(e => e.Id == entity.Id)
                            .Select(e => new { e.UpdatedAt })
                            .FirstOrDefaultAsync()
                        : null;

                    // Null here means the row is missing even among deleted ones, or the entity
                    // came without an id.
                    if (stored == null)
                    {
                        entity.Id ??= Guid.NewGuid();
                        // Incoming dates are kept. Missing ones are filled in: with neither date
                        // set, both become now.
                        if (entity.CreatedAt == default)
                            entity.CreatedAt = DateTime.Now;
                        if (entity.UpdatedAt == default)
                            entity.UpdatedAt = entity.CreatedAt;
                        await SaveRootAsync(entity, EntityState.Added);
                        result.Add(entity);
                    }
                    else if (entity.UpdatedAt > stored.UpdatedAt)
                    {
                        await SaveRootAsync(entity, EntityState.Modified);
                        result.Add(entity);
                    }
                    else
                        result.Add(entity);
                }
                if (transaction != null)
                    await transaction.CommitAsync();
                return result;
            }
            catch
            {
                if (transaction != null)
                    await transaction.RollbackAsync();
                // Rethrows after rollback so the caller sees the original error.
                throw;
            }
            finally
            {
                if (transaction != null)
                    await transaction.DisposeAsync();
            }
        }

        protected IQueryable<T> ApplyIncludes(IQueryable<T> query, string[]? includes)
        {
            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }
            return query;
        }

        // Case-insensitive "contains" on each search field (as text), OR-ed together.
        protected IQueryable<T> ApplySearch(IQueryable<T> query, string? search)
        {
            // A null, blank or whitespace search, or having no fields, leaves the query
            // unfiltered.
            if (string.IsNullOrWhiteSpace(search) || SearchFields == null || SearchFields.Length == 0)
                return query;

            var parameter = Expression.Parameter(typeof(T), "e");
            // The term is trimmed and lowercased once, and each field is lowercased in the query.
            // So " Abc " matches "xABCy".
            var lowerSearch = search.Trim().ToLower();
            var term = Expression.Constant(lowerSearch);
            var toLower = typeof(string).GetMethod(nameof(string.ToLower), Type.EmptyTypes)!;
            var contains = typeof(string).GetMethod(nameof(string.Contains), [typeof(string)])!;
            var toStringMethod = typeof(object).GetMethod(nameof(ToString), Type.EmptyTypes)!;

            Expression? predicate = null;
            foreach (var field in SearchFields)
            {
                // StripConvert removes the boxing cast from an object-typed lambda so body.Type is
                // the real property type. The replacer makes every field share one parameter, so
                // the OR-ed body forms a single lambda.
                var body = new ParameterReplacer(field.Parameters[0], parameter).Visit(StripConvert(field.Body));
                Expression? notNull = null;
                Expression text;
                var enumType = Nullable.GetUnderlyingType(body.Type) ?? body.Type;

                // Each enum member whose name contains the term adds one equality test. With
                // members Open and Reopened, "open" adds two.
                if (enumType.IsEnum)
                {
                    // Enum names are matched here and compared by value in the query.
                    foreach (var value in Enum.GetValues(enumType).Cast<object>().Where(v => v.ToString()!.ToLower().Contains(lowerSearch)))
                    {
                        Expression equal = Expression.Equal(body, Expression.Constant(value, body.Type));
                        predicate = predicate == null ? equal : Expression.OrElse(predicate, equal);
                    }
                    continue;
                }
                else if (body.Type == typeof(string))
                {
                    // The null check comes first, so a null column never matches instead of having
                    // ToLower called on it.
                    notNull = Expression.NotEqual(body, Expression.Constant(null, typeof(string)));
                    text = body;
                }
                else if (Nullable.GetUnderlyingType(body.Type) is Type underlyingType)
                {
                    notNull = Expression.NotEqual(body, Expression.Constant(null, body.Type));
                    // Nullable value types are converted through Value once they are known to be
                    // non-null.
                    text = Expression.Call(Expression.Property(body, "Value"), underlyingType.GetMethod(nameof(ToString), Type.EmptyTypes) ?? toStringMethod);
                }
                else if (body.Type.IsValueType)
                {
                    text = Expression.Call(body, body.Type.GetMethod(nameof(ToString), Type.EmptyTypes) ?? toStringMethod);
                }
                else
                {
                    // Other reference types cannot be turned into text here and add no condition.
                    continue;
                }

                Expression match = Expression.Call(Expression.Call(text, toLower), contains, term);
                if (notNull != null)
                    match = Expression.AndAlso(notNull, match);
                predicate = predicate == null ? match : Expression.OrElse(predicate, match);
            }

            if (predicate == null)
                return query;
            return query.Where(Expression.Lambda<Func<T, bool>>(predicate, parameter));
        }

        // Orders by the given criteria, then by Id so that paging is stable; without criteria by CreatedAt.
        protected IQueryable<T> ApplyOrderCriteria(IQueryable<T> query, List<OrderCriterion<T>>? criteria)
        {
            return Order(query, criteria, false);
        }

        private List<OrderCriterion<T>>? CriteriaOrDefault(List<OrderCriterion<T>>? orderCriteria)
        {
            // A null or empty list falls back to DefaultOrder.
            return orderCriteria != null && orderCriteria.Count > 0 ? orderCriteria : DefaultOrder;
        }

        private IQueryable<T> Order(IQueryable<T> query, List<OrderCriterion<T>>? criteria, bool reverse)
        {
            var keys = new List<(LambdaExpression Key, bool Descending)>();
            foreach (var criterion in criteria ?? [])
            {
                var selector = criterion.KeySelector;
                // Removing the cast lets a value-type key sort as its own type instead of as
                // object.
                keys.Add((Expression.Lambda(StripConvert(selector.Body), selector.Parameters), criterion.Direction == SortDirection.Descending));
            }
            if (keys.Count == 0)
            {
                Expression<Func<T, DateTime>> createdAt = e => e.CreatedAt;
                keys.Add((createdAt, false));
            }
            Expression<Func<T, Guid?>> id = e => e.Id;
            // Id is always the last key, so rows with equal keys keep a fixed order across pages.
            keys.Add((id, false));

            var expression = query.Expression;
            for (int i = 0; i < keys.Count; i++)
            {
                // Reverse flips each key. Name ascending, Id ascending becomes Name descending, Id
                // descending.
                var descending = keys[i].Descending != reverse;
                var methodName = i == 0
                    ? (descending ? nameof(Queryable.OrderByDescending) : nameof(Queryable.OrderBy))
                    : (descending ? nameof(Queryable.ThenByDescending) : nameof(Queryable.ThenBy));
                // OrderBy and ThenBy are built by reflection because each key's type is only known
                // at runtime.
                expression = Expression.Call(typeof(Queryable), methodName, [typeof(T), keys[i].Key.ReturnType], expression, Expression.Quote(keys[i].Key));
            }
            return query.Provider.CreateQuery<T>(expression);
        }

        private async Task<T?> GetNeighbourAsync(Guid currentId, List<OrderCriterion<T>>? orderCriteria, string[]? includes, int step)
        {
            // Loads every id in order under the active query filters.
            var orderedIds = await Order(_dbSet.AsNoTracking(), CriteriaOrDefault(orderCriteria), false)
                .Select(e => e.Id)
                .ToListAsync();
            // An id missing from the list gives null, and so does stepping past either end.
            var index = orderedIds.IndexOf(currentId);
            if (index < 0 || index + step < 0 || index + step >= orderedIds.Count)
                return null;
            // The includes apply only to the neighbour that is returned.
            return await FindByIdAsync(orderedIds[index + step]!.Value, includes);
        }

        private async Task SaveRootAsync(T entity, EntityState state)
        {
            // Another tracked instance with the same key would make attaching this one throw.
            DetachOtherInstance(entity);
            var entry = _dbContext.Entry(entity);

            // Navigations that arrive filled (e.g. a Document with its DocumentType object) only give their key:
            // they are never tracked, so they are neither inserted again nor updated.
            foreach (var navigation in entry.Metadata.GetNavigations().Where(n => n.IsOnDependent && !n.IsCollection))
            {
                if (navigation.PropertyInfo?.GetValue(entity) is BaseDBEntity principal
                    && principal.Id.HasValue
                    && navigation.ForeignKey.Properties.Count == 1)
                {
                    var foreignKey = entry.Property(navigation.ForeignKey.Properties[0].Name);
                    // A foreign key that is already set wins over the id of the navigation object.
                    if (foreignKey.CurrentValue == null)
                        foreignKey.CurrentValue = principal.Id;
                }
            }

            entry.State = state;
            if (state == EntityState.Modified)
                entry.Property(e => e.CreatedAt).IsModified = false;
            try
            {
                await _dbContext.SaveChangesAsync();
            }
            finally
            {
                // Detached after the save, whether it succeeds or fails, so the next call starts
                // clean.
                entry.State = EntityState.Detached;
            }
        }

        private void DetachOtherInstance(T entity)
        {
            // ToList takes a snapshot of the entries before their states are changed.
            foreach (var tracked in _dbContext.ChangeTracker.Entries<T>().Where(e => e.Entity.Id == entity.Id && !ReferenceEquals(e.Entity, entity)).ToList())
            {
                tracked.State = EntityState.Detached;
            }
        }

        private static Expression StripConvert(Expression expression)
        {
            // Loops because casts can be nested.
            while (expression is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                expression = unary.Operand;
            }
            return expression;
        }

        /// <summary>
        /// Replaces one lambda parameter with another so expressions from separate lambdas can be
        /// combined.
        /// </summary>
        private sealed class ParameterReplacer(ParameterExpression from, ParameterExpression to) : ExpressionVisitor
        {
            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == from ? to : base.VisitParameter(node);
            }
        }
    }
}
