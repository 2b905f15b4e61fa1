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
    public class DBCustomerRepository : DBBaseEntityRepository<Customer>, ICustomerRepository
    {
        protected sealed override Expression<Func<Customer, object>>[] SearchFields { get; init; }

        public DBCustomerRepository(AppDbContext dbContext) : base(dbContext)
        {
            // A customer matches if any one of these nine fields contains the term. Null columns
            // never match.
            SearchFields =
            [
                c => c.Code,
                c => c.VatNumber,
                c => c.Name,
                c => c.Address,
                c => c.City,
                c => c.PostalCode,
                c => c.Phone,
                c => c.Mobile,
                c => c.Email
            ];

            DefaultOrder =
            [
                new OrderCriterion<Customer>(c => c.Name, SortDirection.Ascending)
            ];
        }

        public async Task<Customer?> FindByCodeAsync(string code, string[]? includes = null)
        {
            IQueryable<Customer> query = _dbSet.AsQueryable().AsNoTracking();
            // Exact comparison on the code as given; null when no customer has it.
            query = query.Where(entity => entity.Code == code);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            return await query.FirstOrDefaultAsync();
        }

        public async Task<Customer?> FindByVatNumberAsync(string vatNumber, string[]? includes = null)
        {
            IQueryable<Customer> query = _dbSet.AsQueryable().AsNoTracking();
            // The VAT number is compared as given, without removing spaces or changing case; null
            // when none matches.
            query = query.Where(entity => entity.VatNumber == vatNumber);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            return await query.FirstOrDefaultAsync();
        }
    }
}
