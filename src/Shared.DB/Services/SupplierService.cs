/*
 * Persists suppliers together with their laying house and product type child records, and returns
 * supplier lists one page at a time. AddAsync and UpdateAsync both go through _saveAsync. That
 * method detaches the child lists, saves the supplier, then brings each child table in line with
 * the submitted list, all inside one database transaction. The matching event is raised only after
 * the commit. Paging first asks the repository for a total count and uses it to clamp the
 * requested page.
 */
using Shared.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services; 

public class SupplierService : BaseDBEntityService<Supplier>, ISupplierService
{
    /// <summary>
    /// Typed narrowly so that supplier-only queries (count, code lookup, filtered paging) can be
    /// called; the base class receives the same instance.
    /// </summary>
    private readonly ISupplierRepository _supplierRepository;
    private readonly ISupplierLayingHouseRepository _supplierLayingHouseRepository;
    private readonly ISupplierProductTypeRepository _supplierProductTypeRepository;


    public SupplierService(AppDbContext dbContext,
        ISupplierRepository supplierRepository,
        ISupplierLayingHouseRepository supplierLayingHouseRepository,
        ISupplierProductTypeRepository supplierProductTypeRepository,
        IEntityEventStore entityEventStore
        )
        : base(dbContext, supplierRepository, entityEventStore)
    {
        _supplierRepository = supplierRepository;
        _supplierLayingHouseRepository = supplierLayingHouseRepository;
        _supplierProductTypeRepository = supplierProductTypeRepository;
    }



    /// <summary>
    /// Declared with new, so a call made through a BaseDBEntityService&lt;Supplier&gt; reference
    /// does not reach this version. Example with 45 matching suppliers and pageSize 20: totalPages
    /// is ceil(2.25) = 3. A pageNumber of -1 becomes 3, which is the last page; 7 is clamped to 3;
    /// 0 is raised to 1.
    /// </summary>
    public new async Task<PaginatedResult<Supplier>> GetPaginatedAsync(
       int pageNumber,
       int pageSize,
       string? search = null,
       SupplierFilter filter = null,
       string[] includes = null)
    {
        // Get total count from repository
        var totalItemCount = await _supplierRepository.GetCountAsync(search, filter);

        // Calculate total pages
        var totalPages = (int)Math.Ceiling(totalItemCount / (double)pageSize);
        // With no matches Ceiling gives 0, so the result still reports one empty page and the
        // clamp below has a valid upper bound.
        if (totalPages <= 0) totalPages = 1;

        // Clamp page number to valid range
        if (pageNumber == -1)
        {
            pageNumber = totalPages;
        }

        // Any page past the end lands on the last page, and any value below 1 other than -1 lands
        // on page 1.
        pageNumber = Math.Min(pageNumber, totalPages);
        if (pageNumber < 1) pageNumber = 1;

        // Get paginated results from repository
        var items = new List<Supplier>();
        try
        {
            items = await _supplierRepository.GetPaginatedAsync(pageNumber, pageSize, search, filter, includes);
        }
        catch (Exception ex)
        {
            // Rethrown with its original stack trace, so callers still see the same failure after
            // it is written to the console.
            Console.WriteLine(ex);
            throw;
        }
        // Return the paginated result
        return new PaginatedResult<Supplier>
        {
            Items = items,
            TotalPages = totalPages,
            CurrentPage = pageNumber,
            PageSize = pageSize,
            TotalItems = totalItemCount
        };
    }

    /// <summary>
    /// Finds a supplier by their code
    /// </summary>
    /// <param name="code">The supplier code to search for</param>
    /// <param name="includes">Array of related entity names to include</param>
    /// <returns>The found supplier or null if not found</returns>
    public async Task<Supplier?> FindByCodeAsync(string code, string[] includes = null)
    {
        return await _supplierRepository.FindByCodeAsync(code, includes);
    }

    /// <summary>
    /// The event is raised only after _saveAsync has committed, so a rolled-back save raises none.
    /// Insert versus update is chosen by supplier.Id inside _saveAsync, not by which public method
    /// was called.
    /// </summary>
    public override async Task<Supplier> AddAsync(Supplier supplier)
    {
        var result = await _saveAsync(supplier);
        await _entityEventStore.Raise(new EntityCreatedEvent<Supplier>(result));
        return result;
    }

    /// <summary>
    /// Follows the same path as AddAsync, so a supplier with no Id is inserted here while the event
    /// raised still reports an update.
    /// </summary>
    public override async Task<Supplier> UpdateAsync(Supplier supplier)
    {
        var result = await _saveAsync(supplier);
        await _entityEventStore.Raise(new EntityUpdatedEvent<Supplier>(result));
        return result;
    }

    private async Task<Supplier> _saveAsync(Supplier supplier)
    {
        if (supplier == null)
        {
            throw new ArgumentNullException(nameof(supplier));
        }

        // The Country reference is replaced by its key and cleared, so the repository receives
        // CountryId rather than the related Country object.
        if (supplier.Country != null)
        {
            supplier.CountryId = supplier.Country.Id;
            supplier.Country = null;
        }

        // The supplier row and both child syncs share this transaction; an exception in any of
        // them rolls all of them back and is rethrown.
        using (var transaction = await _dbContext.Database.BeginTransactionAsync())
        {
            try
            {
                // Separate out SupplierLayingHouses and SupplierProductTypes
                var supplierLayingHouses = supplier.SupplierLayingHouses ?? new List<SupplierLayingHouse>();
                // The child lists are detached so the supplier save sees none of them; they are
                // written afterwards with the supplier's Id. A null list becomes empty, which
                // makes the sync delete every stored child of that kind.
                supplier.SupplierLayingHouses = null;
                var supplierProductTypes = supplier.SupplierProductTypes ?? new List<SupplierProductType>();
                supplier.SupplierProductTypes = null;

                // Save the supplier first
                if (supplier.Id == null)
                {
                    // The returned entity replaces the local one because the syncs read
                    // supplier.Id.Value, which must be set once the save is done.
                    supplier = await _supplierRepository.AddAsync(supplier);
                }
                else
                {
                    supplier = await _supplierRepository.UpdateAsync(supplier);
                }

                // Save SupplierLayingHouses
                await SyncSupplierLayingHouses(supplier, supplierLayingHouses);

                // Save SupplierProductTypes
                await SyncSupplierProductTypes(supplier, supplierProductTypes);

                // Commit the transaction after all operations succeed
                await transaction.CommitAsync();

                return supplier;
            }
            catch
            {
                // Rollback the transaction in case of failure
                await transaction.RollbackAsync();
                throw;
            }
        }
    }

    private async Task SyncSupplierLayingHouses(Supplier supplier,
        List<SupplierLayingHouse> supplierLayingHouses)
    {
        // Null codes are grouped together too, so two entries without an EggProducerCode also
        // count as duplicates. The check runs before any database access.
        if (supplierLayingHouses
        .GroupBy(ps => ps.EggProducerCode)
        .Any(g => g.Count() > 1))
        {
            throw new InvalidOperationException("Cannot have duplicate EggProducerCode values for the same LayingHouse.");
        }

        var currentSupplierLayingHouses = await _supplierLayingHouseRepository.GetBySupplierIdAsync(supplier.Id.Value);
        var recordsToAdd = supplierLayingHouses.Where(ps => ps.Id == null).ToList();
        var recordsToUpdate = supplierLayingHouses.Where(ps => ps.Id != null).ToList();
        // Stored rows whose Id is absent from the submitted list are deleted. Example: with A, B
        // and C stored, and B (with Id) plus a new D submitted, A and C are deleted, D is added
        // and B is updated. Every submitted record is tied to this supplier before it is saved.
        var recordsToDelete = currentSupplierLayingHouses.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();

        // Perform operations in transaction
        foreach (var recordToDelete in recordsToDelete)
        {
            await _supplierLayingHouseRepository.DeleteAsync(recordToDelete);
        }

        foreach (var recordToCreate in recordsToAdd)
        {
            recordToCreate.SupplierId = supplier.Id;
            await SaveSupplierLayingHouseAsync(recordToCreate);
        }

        foreach (var recordToUpdate in recordsToUpdate)
        {
            recordToUpdate.SupplierId = supplier.Id;
            await SaveSupplierLayingHouseAsync(recordToUpdate);
        }
    }

    /// <summary>
    /// Saves a supplier laying house record (either insert or update)
    /// </summary>
    public async Task SaveSupplierLayingHouseAsync(SupplierLayingHouse supplierLayingHouse)
    {
        // Insert or update is chosen by Id alone. When called directly, this runs outside the
        // transaction that _saveAsync opens.
        if (supplierLayingHouse.Id == null)
        {
            await _supplierLayingHouseRepository.AddAsync(supplierLayingHouse);
        }
        else
        {
            await _supplierLayingHouseRepository.UpdateAsync(supplierLayingHouse);
        }
    }

    private async Task SyncSupplierProductTypes(Supplier supplier,
       List<SupplierProductType> supplierProductTypes)
    {
        // The same sync rules apply as for laying houses, but duplicates are checked on
        // ProductTypeId, where a null ProductTypeId also counts as a key.
        if (supplierProductTypes
        .GroupBy(ps => ps.ProductTypeId)
        .Any(g => g.Count() > 1))
        {
            throw new InvalidOperationException("Cannot have duplicate ProductTypeId values for the same SupplierProductType.");
        }

        var currentSupplierProductTypes = await _supplierProductTypeRepository.GetBySupplierIdAsync(supplier.Id.Value);
        var recordsToAdd = supplierProductTypes.Where(ps => ps.Id == null).ToList();
        var recordsToUpdate = supplierProductTypes.Where(ps => ps.Id != null).ToList();
        var recordsToDelete = currentSupplierProductTypes.ExceptBy(recordsToUpdate.Select(ps => ps.Id), cps => cps.Id).ToList();

        // Perform operations in transaction
        foreach (var recordToDelete in recordsToDelete)
        {
            await _supplierProductTypeRepository.DeleteAsync(recordToDelete);
        }

        foreach (var recordToCreate in recordsToAdd)
        {
            recordToCreate.SupplierId = supplier.Id;
            await SaveSupplierProductTypeAsync(recordToCreate);
        }

        foreach (var recordToUpdate in recordsToUpdate)
        {
            recordToUpdate.SupplierId = supplier.Id;
            await SaveSupplierProductTypeAsync(recordToUpdate);
        }
    }

    /// <summary>
    /// Saves a supplier product type record (either insert or update)
    /// </summary>
    public async Task SaveSupplierProductTypeAsync(SupplierProductType supplierProductType)
    {
        // As with laying houses, a null Id inserts and any other Id updates, with no transaction
        // of its own.
        if (supplierProductType.Id == null)
        {
            await _supplierProductTypeRepository.AddAsync(supplierProductType);
        }
        else
        {
            await _supplierProductTypeRepository.UpdateAsync(supplierProductType);
        }
    }
}
