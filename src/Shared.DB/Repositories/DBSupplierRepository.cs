/*
 * Queries suppliers for listings and lookups. GetCountAsync and GetPaginatedAsync both run the
 * base search over the fields set in the constructor and then the optional SupplierFilter through
 * ApplyFilters. Paging also adds eager loads, the default name order and a skip/take window.
 * FindByCodeAsync returns one untracked supplier by exact code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;

namespace Shared.DB.Repositories
{
    public class DBSupplierRepository : DBBaseEntityRepository<Supplier>, ISupplierRepository
    {
        protected sealed override Expression<Func<Supplier, object>>[] SearchFields { get; init; }

        public DBSupplierRepository(AppDbContext dbContext) : base(dbContext)
        {
            // These five properties are what the base search is given to match against.
            SearchFields =
            [
                c => c.VatNumber,
                c => c.Name,
                c => c.Address,
                c => c.City,
                c => c.PostalCode
            ];

            DefaultOrder =
            [
                new OrderCriterion<Supplier>(s => s.Name, SortDirection.Ascending)
            ];
        }

        /// <summary>
        /// Narrows the query once for each filter property that has a value. A null filter or null
        /// properties leave the query unchanged, and conditions that are set combine as AND.
        /// </summary>
        private IQueryable<Supplier> ApplyFilters(IQueryable<Supplier> query, SupplierFilter? filter)
        {
            if (filter != null)
            {
                if (filter.Active.HasValue)
                    query = query.Where(p => p.Active == filter.Active);

                // True keeps suppliers linked to at least one product type with code "rawegg".
                // False keeps suppliers with no such link, including those whose link collection
                // is null.
                if (filter.SuppliesEggs.HasValue)
                {
                    if (filter.SuppliesEggs.Value)
                    {
                        query = query.Where(p =>
                            p.SupplierProductTypes != null &&
                            p.SupplierProductTypes.Any(spt =>
                                spt.ProductType != null &&
                                spt.ProductType.Code == "rawegg"));
                    }
                    else
                    {
                        query = query.Where(p =>
                            p.SupplierProductTypes == null ||
                            !p.SupplierProductTypes.Any(spt =>
                                spt.ProductType != null &&
                                spt.ProductType.Code == "rawegg"));
                    }
                }
            }
            return query;
        }

        public async Task<int> GetCountAsync(string? search = null, SupplierFilter? filter = null)
        {
            // Counts on the server without loading rows; the search runs before the filter, as in
            // paging.
            return await ApplyFilters(ApplySearch(_dbSet.AsNoTracking(), search), filter).CountAsync();
        }

        public async Task<List<Supplier>> GetPaginatedAsync(
            int pageNumber,
            int pageSize,
            string? search = null,
            SupplierFilter? filter = null,
            string[]? includes = null)
        {
            IQueryable<Supplier> query = _dbSet.AsQueryable().AsNoTracking();

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // A null, empty or whitespace search skips searching altogether.
            if (!string.IsNullOrWhiteSpace(search))
            {
                query = ApplySearch(query, search);
            }

            if (filter != null)
            {
                query = ApplyFilters(query, filter);
            }

            // Sorting happens after filtering and before Skip/Take, so each page is cut from the
            // sorted result.
            query = ApplyOrderCriteria(query, DefaultOrder);

            // pageNumber is one-based: page 3 with pageSize 20 skips 40 rows and returns up to 20.
            return await query
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .ToListAsync();
        }

        public async Task<Supplier?> FindByCodeAsync(string code, string[]? includes = null)
        {
            IQueryable<Supplier> query = _dbSet.AsQueryable().AsNoTracking();
            query = query.Where(entity => entity.Code == code);

            if (includes != null)
            {
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            // Null when no supplier has this code; the query sets no order, so if several rows
            // match, the database decides which one comes first.
            return await query.FirstOrDefaultAsync();
        }
    }
}
