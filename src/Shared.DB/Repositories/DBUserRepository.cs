/*
 * Looks up users by username or PIN code and checks whether a PIN is already in use. The class has
 * no access modifier, so it is internal to its assembly. The constructor sets the base search to
 * username, name, email and PIN code, and the default order to name.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    class DBUserRepository : DBBaseEntityRepository<User>, IUserRepository
    {
        protected sealed override Expression<Func<User, object>>[] SearchFields { get; init; }


        public DBUserRepository(AppDbContext appDbContext) : base(appDbContext)
        {
            SearchFields =
            [
                c => c.Username,
                c => c.Name,
                c => c.Email,
                c => c.PinCode,
            ];

            DefaultOrder =
            [
                new OrderCriterion<User>(c => c.Name, SortDirection.Ascending)
            ];
        }

        public async Task<User?> FindByUsernameAsync(string username, string[]? includes = null)
        {
            // Untracked: a user returned here is a detached copy, so this context does not persist
            // changes made to it.
            IQueryable<User> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.Username == username);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Null when no user has this username.
            return await query.FirstOrDefaultAsync();
        }

        public async Task<User?> FindByPinCodeAsync(string pinCode, string[]? includes = null)
        {
            IQueryable<User> query = _dbSet.AsQueryable().AsNoTracking();
            // Exact string match on the PIN. If more than one user shares a PIN, the unordered
            // query gives no fixed choice of which one is returned.
            query = query.Where(entity => entity.PinCode == pinCode);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            return await query.FirstOrDefaultAsync();
        }

        public async Task<bool> PinCodeExistsAsync(string pinCode, Guid? userId = null)
        {
            IQueryable<User> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.PinCode == pinCode);

            // Excluding the given user lets an edit keep its own PIN. If user A already holds
            // "1234", PinCodeExistsAsync("1234", A.Id) is false, but PinCodeExistsAsync("1234") is
            // true.
            if (userId != null)
            {
                query = query.Where(entity => entity.Id != userId);
            }

            // AnyAsync asks only whether a matching row exists and does not load or count the
            // users.
            return await query.AnyAsync();
        }
    }
}
