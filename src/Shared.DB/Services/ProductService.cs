using Microsoft.EntityFrameworkCore;
using Shared.Common;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    /// <summary>
    /// Product service that saves a product and its child collections in one transaction and raises
    /// a created or updated event afterwards. The child collections are suppliers, BOMs with their
    /// lines, handling unit type mappings, egg size mappings and pack spec products.
    /// </summary>
    public class ProductService : BaseDBEntityService<Product>, IProductService
    {
        private readonly IBOMRepository _bomRepository;
        private readonly IBOMLineRepository _bomLineRepository;
        private readonly IPackSpecProductRepository _packSpecProductRepository;
        private readonly IProductRepository _productRepository;
        private readonly IProductEggSizeMappingRepository _productEggSizeMappingRepository;
        private readonly IProductHandlingUnitTypeMappingRepository _productHandlingUnitTypeMappingRepository;
        private readonly IProductSupplierRepository _productSupplierRepository;

        public ProductService(
            AppDbContext dbContext,
            IBOMRepository bomRepository,
            IBOMLineRepository bomLineRepository,
            IPackSpecProductRepository packSpecProductRepository,
            IProductRepository productRepository,
            IProductEggSizeMappingRepository productEggSizeMappingRepository,
            IProductHandlingUnitTypeMappingRepository productHandlingUnitTypeMappingRepository,
            IProductSupplierRepository productSupplierRepository,
            IEntityEventStore entityEventStore
        )
            : base(dbContext, productRepository, entityEventStore)
        {
            _bomRepository = bomRepository;
            _bomLineRepository = bomLineRepository;
            _packSpecProductRepository = packSpecProductRepository;
            // The same repository instance is passed to the base class.
            _productRepository = productRepository;
            _productEggSizeMappingRepository = productEggSizeMappingRepository;
            _productHandlingUnitTypeMappingRepository = productHandlingUnitTypeMappingRepository;
            _productSupplierRepository = productSupplierRepository;
        }

        public async Task<Product> FindByReferenceAsync(
            string reference,
            string[]? includes = null
        )
        {
            return await _productRepository.FindByReferenceAsync(reference, includes);
        }

        public async Task<Product> FindByBarcodeAsync(string barcode, string[]? includes = null)
        {
            return await _productRepository.FindByBarcodeAsync(barcode, includes);
        }

        public async Task<Product> FindBySupplierReferenceAsync(
            Guid supplierId,
            string reference,
            string[]? includes = null
        )
        {
            return await _productRepository.FindBySupplierReferenceAsync(
                supplierId,
                reference,
                includes
            );
        }

        public async Task<Product> FindBySupplierGTINAsync(
            Guid supplierId,
            string gtin,
            string[]? includes = null
        )
        {
            return await _productRepository.FindBySupplierGTINAsync(supplierId, gtin, includes);
        }

        public async Task<List<Product>> GetOfTypeAsync(Guid productTypeId, string[]? includes = null)
        {
            return await _productRepository.GetOfTypeAsync(productTypeId, includes);
        }

        public async Task<List<Product>> GetAllAsync(
            ProductFilter? filter = null,
            string[]? includes = null
        )
        {
            return await _productRepository.GetAllAsync(filter, includes);
        }

        public async Task<PaginatedResult<Product>> GetPaginatedAsync(
            int pageNumber,
            int pageSize,
            string? search = null,
            ProductFilter? filter = null,
            string[]? includeProperties = null
        )
        {
            int totalItemCount = await _productRepository.GetCountAsync(search, filter);

            // Paging rules match the location service: the page count rounds up with a minimum of
            // 1, -1 means the last page, and the page number is clamped to the range 1 to
            // totalPages.
            int totalPages = (int)Math.Ceiling((double)totalItemCount / pageSize);
            if (totalPages <= 0)
            {
                totalPages = 1;
            }

            if (pageNumber == -1)
            {
                pageNumber = totalPages;
            }
            pageNumber = Math.Min(pageNumber, totalPages);

            if (pageNumber < 1)
            {
                pageNumber = 1;
            }

            List<Product> items = new List<Product>();

            // The exception is written to the console and then rethrown unchanged.
            try
            {
                items = await _productRepository.GetPaginatedAsync(
                    pageNumber,
                    pageSize,
                    search,
                    filter,
                    includeProperties
                );
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            return new PaginatedResult<Product>
            {
                Items = items,
                TotalPages = totalPages,
                CurrentPage = pageNumber,
                PageSize = pageSize,
                TotalItems = totalItemCount,
            };
        }

        /// <summary>
        /// The event is raised only after the save has committed, so a failed save raises none.
        /// Whether a row is inserted or updated depends on product.Id, not on which public method
        /// was called.
        /// </summary>
        public override async Task<Product> AddAsync(Product product)
        {
            Product result = await _saveAsync(product);
            await _entityEventStore.Raise(new EntityCreatedEvent<Product>(result));

            return result;
        }

        /// <summary>
        /// Same path as AddAsync; a product without an Id is inserted here even though an updated
        /// event is raised.
        /// </summary>
        public override async Task<Product> UpdateAsync(Product product)
        {
            Product result = await _saveAsync(product);
            await _entityEventStore.Raise(new EntityUpdatedEvent<Product>(result));

            return result;
        }

        /// <summary>
        /// Mutates the caller's product. Each lookup navigation is reduced to its foreign key id
        /// and cleared, so only the ids are written and the referenced entities are not saved with
        /// it.
        /// </summary>
        private async Task<Product> _saveAsync(Product product)
        {
            if (product == null)
            {
                throw new ArgumentNullException(nameof(product));
            }

            if (product.ActivityStatus != null)
            {
                product.ActivityStatusId = product.ActivityStatus.Id;
                product.ActivityStatus = null;
            }

            if (product.Category != null)
            {
                product.CategoryId = product.Category.Id;
                product.Category = null;
            }

            if (product.EggGrade != null)
            {
                product.EggGradeId = product.EggGrade.Id;
                product.EggGrade = null;
            }

            if (product.EggProductionSystem != null)
            {
                product.EggProductionSystemId = product.EggProductionSystem.Id;
                product.EggProductionSystem = null;
            }

            if (product.EggSize != null)
            {
                product.EggSizeId = product.EggSize.Id;
                product.EggSize = null;
            }

            if (product.ProductType != null)
            {
                product.ProductTypeId = product.ProductType.Id;
                product.ProductType = null;
            }

            if (product.UOM != null)
            {
                product.UOMId = product.UOM.Id;
                product.UOM = null;
            }

            if (product.StockTrackingType != null)
            {
                product.StockTrackingTypeId = product.StockTrackingType.Id;
                product.StockTrackingType = null;
            }

            // Checked after the copies above, so either the id or the navigation object satisfies
            // each requirement.
            if (product.ActivityStatusId == null)
            {
                throw new ArgumentNullException(nameof(product.ActivityStatusId));
            }

            if (product.ProductTypeId == null)
            {
                throw new ArgumentNullException(nameof(product.ProductTypeId));
            }

            if (product.UOMId == null)
            {
                throw new ArgumentNullException(nameof(product.UOMId));
            }

            // One transaction covers the product row and every child sync. Any exception rolls all
            // of it back.
            using (var transaction = await _dbContext.Database.BeginTransactionAsync())
            {
                try
                {
                    // Detach and deal with the suppliers manually
                    var productSuppliers = product.ProductSuppliers ?? new();
                    // Each child collection is detached so the product save leaves it alone, then
                    // synced once the product has an Id. A null collection becomes an empty list,
                    // which deletes every existing child of that kind.
                    product.ProductSuppliers = null;

                    // Detach and deal with the boms manually
                    var boms = product.BOMs ?? new();
                    product.BOMs = null;

                    // Detach and deal with the PHUTM(s) manually
                    var productHandlingUnitTypeMappings = product.ProductHandlingUnitTypeMappings ?? new();
                    product.ProductHandlingUnitTypeMappings = null;

                    // Detach and deal with the PESM(s) manually
                    var productEggSizeMappings = product.ProductEggSizeMappings ?? new();
                    product.ProductEggSizeMappings = null;

                    // Detach and deal with the PackSpecProduct manually
                    var packSpecProducts = product.PackSpecProducts ?? new();
                    product.PackSpecProducts = null;

                    // Save the product (add or update the product)
                    if (product.Id == null)
                    {
                        // The returned entity replaces the local one so that a newly assigned Id
                        // reaches the child syncs.
                        product = await _productRepository.AddAsync(product);
                    }
                    else
                    {
                        product = await _productRepository.UpdateAsync(product);
                    }

                    // Children are synced only after the product is saved because each sync needs
                    // product.Id.
                    await SyncProductSuppliers(product, productSuppliers);
                    await SyncBoms(product, boms);
                    await SyncProductHandlingUnitTypeMappings(product, productHandlingUnitTypeMappings);
                    await SyncProductEggSizeMappings(product, productEggSizeMappings);
                    await SyncPackSpecProducts(product, packSpecProducts);

                    // Commits only after all five syncs have succeeded.
                    await transaction.CommitAsync();
                    return product;
                }
                catch (Exception)
                {
                    // Rolls back and rethrows the original exception, so the caller sees the real
                    // failure.
                    await transaction.RollbackAsync();
                    throw; // rethrow exception
                }
            }
        }

        /// <summary>
        /// Sync pattern used by every child collection: incoming records without an Id are
        /// inserted, records with an Id are updated, and stored records whose Id is not in the
        /// incoming list are deleted. Deletes run before inserts and updates.
        /// </summary>
        private async Task SyncProductSuppliers(
            Product product,
            List<ProductSupplier> productSuppliers
        )
        {
            // Check for duplicates inside the incoming list itself.
            // Fails the request before touching the database or triggering rollbacks later in the pipeline.
            bool hasDuplicates = productSuppliers
                .GroupBy(ps => ps.SupplierId)
                .Any(g => g.Count() > 1);

            // Two entries with the same SupplierId fail the whole save. Null SupplierIds group
            // together, so two nulls also count as duplicates.
            if (hasDuplicates)
            {
                throw new InvalidOperationException("Cannot have duplicate SupplierId values for the same product.");
            }

            // Fetch the current existing state from the database
            var existingProductSuppliers = await _productSupplierRepository
                .GetAllOfProductAsync((Guid)product.Id);

            // Partition incoming records based on the presence of a key (Id)

            // Records without an Id are new and need to be inserted
            List<ProductSupplier> productSuppliersToAdd = productSuppliers
                .Where(ps => ps.Id == null)
                .ToList();

            // Records with an Id are already saved and need to be checked for structural changes or removal
            List<ProductSupplier> productSuppliersToUpdate = productSuppliers
                .Where(ps => ps.Id != null)
                .ToList();

            // Remove from DB anything that exists in the database but wasn't included in the incoming payload
            List<ProductSupplier> productSuppliersToRemove = existingProductSuppliers
                .ExceptBy(
                    productSuppliersToUpdate.Select(ps => ps.Id),
                    cps => cps.Id)
                .ToList();

            // Loop and delete explicitly the removed links
            foreach (var productSupplierToRemove in productSuppliersToRemove)
            {
                await _productSupplierRepository.DeleteAsync(productSupplierToRemove);
            }

            // Process explicit insertions of completely new links
            foreach (var productSupplierToAdd in productSuppliersToAdd)
            {
                // ProductId is always overwritten with the saved product's id, whatever the
                // incoming record held.
                productSupplierToAdd.ProductId = product.Id;
                await SaveProductSupplierAsync(productSupplierToAdd);
            }

            // Process updates on existing links
            foreach (var productSupplierToUpdate in productSuppliersToUpdate)
            {
                productSupplierToUpdate.ProductId = product.Id;
                await SaveProductSupplierAsync(productSupplierToUpdate);
            }
        }

        private async Task<ProductSupplier> SaveProductSupplierAsync(ProductSupplier productSupplier)
        {
            // Navigations are cleared so only the foreign keys are written.
            productSupplier.Product = null;
            productSupplier.Supplier = null;

            if (productSupplier.Id == null)
            {
                productSupplier = await _productSupplierRepository.AddAsync(productSupplier);
            }
            else
            {
                productSupplier = await _productSupplierRepository.UpdateAsync(productSupplier);
            }

            return productSupplier;
        }

        /// <summary>
        /// Follows the same sync pattern as suppliers, with no duplicate check. Each saved BOM then
        /// syncs its own lines.
        /// </summary>
        private async Task SyncBoms(
            Product product,
            List<BOM> boms
        )
        {
            // Fetch the current existing state from the database
            var existingBoms = await _bomRepository
                .GetByProductIdAsync((Guid)product.Id);

            // Partition incoming records based on the presence of a key (Id)

            // Records without an Id are new and need to be inserted
            List<BOM> bomsToAdd = boms
                .Where(b => b.Id == null)
                .ToList();

            // Records with an Id are already saved and need to be checked for structural changes or removal
            List<BOM> bomsToUpdate = boms
                .Where(b => b.Id != null)
                .ToList();

            // Remove from DB anything that exists in the database but wasn't included in the incoming payload
            List<BOM> bomsToRemove = existingBoms
                .ExceptBy(
                    bomsToUpdate.Select(b => b.Id),
                    cb => cb.Id)
                .ToList();

            // Loop and delete explicitly the removed links
            foreach (var bomToRemove in bomsToRemove)
            {
                await _bomRepository.DeleteAsync(bomToRemove);
            }

            // Process explicit insertions of completely new links
            foreach (var bomToAdd in bomsToAdd)
            {
                bomToAdd.ProductId = product.Id;
                await SaveBOMAsync(bomToAdd);
            }

            // Process updates on existing links
            foreach (var bomToUpdate in bomsToUpdate)
            {
                bomToUpdate.ProductId = product.Id;
                await SaveBOMAsync(bomToUpdate);
            }
        }

        /// <summary>
        /// Called from SaveBOMAsync after the BOM itself is saved, because the lines need bom.Id.
        /// </summary>
        private async Task SyncBomLines(
            BOM bom,
            List<BOMLine> bomLines
        )
        {
            // Fetch the current existing state from the database
            var existingBomLines = await _bomLineRepository
                .GetByBOMIdAsync((Guid)bom.Id);

            // Partition incoming records based on the presence of a key (Id)

            // Records without an Id are new and need to be inserted
            List<BOMLine> bomLinesToAdd = bomLines
                .Where(b => b.Id == null)
                .ToList();

            // Records with an Id are already saved and need to be checked for structural changes or removal
            List<BOMLine> bomLinesToUpdate = bomLines
                .Where(b => b.Id != null)
                .ToList();

            // Remove from DB anything that exists in the database but wasn't included in the incoming payload
            List<BOMLine> bomLinesToRemove = existingBomLines
                .ExceptBy(
                    bomLinesToUpdate.Select(b => b.Id),
                    cb => cb.Id)
                .ToList();

            // Loop and delete explicitly the removed links
            foreach (var bomLineToRemove in bomLinesToRemove)
            {
                await _bomLineRepository.DeleteAsync(bomLineToRemove);
            }

            // Process explicit insertions of completely new links
            foreach (var bomLineToAdd in bomLinesToAdd)
            {
                bomLineToAdd.BOMId = bom.Id;
                await SaveBOMLineAsync(bomLineToAdd);
            }

            // Process updates on existing links
            foreach (var bomLineToUpdate in bomLinesToUpdate)
            {
                bomLineToUpdate.BOMId = bom.Id;
                await SaveBOMLineAsync(bomLineToUpdate);
            }
        }

        private async Task<BOMLine> SaveBOMLineAsync(
            BOMLine bomLine
        )
        {
            // Each line needs a UOM and a Product, given either as an id or as a navigation
            // object. A missing one throws and rolls back the whole product save.
            if (bomLine.UOM != null)
            {
                bomLine.UOMId = bomLine.UOM.Id;
                bomLine.UOM = null;
            }

            if (bomLine.UOMId == null)
            {
                throw new ArgumentNullException(nameof(bomLine.UOMId));
            }

            if (bomLine.Product != null)
            {
                bomLine.ProductId = bomLine.Product.Id;
                bomLine.Product = null;
            }

            if (bomLine.ProductId == null)
            {
                throw new ArgumentNullException(nameof(bomLine.ProductId));
            }

            if (bomLine.Id == null)
            {
                bomLine = await _bomLineRepository.AddAsync(bomLine);
            }
            else
            {
                bomLine = await _bomLineRepository.UpdateAsync(bomLine);
            }

            return bomLine;
        }

        private async Task<BOM> SaveBOMAsync(
            BOM bom
        )
        {
            if (bom.ActivityStatus != null)
            {
                bom.ActivityStatusId = bom.ActivityStatus.Id;
                bom.ActivityStatus = null;
            }

            if (bom.ActivityStatusId == null)
            {
                throw new ArgumentNullException(nameof(bom.ActivityStatusId));
            }

            // Lines are detached before the BOM is saved and synced afterwards. A BOM sent with
            // null Lines loses all of its stored lines.
            var bomLines = bom.Lines ?? new();
            bom.Lines = null;

            if (bom.Id == null)
            {
                bom = await _bomRepository.AddAsync(bom);
            }
            else
            {
                bom = await _bomRepository.UpdateAsync(bom);
            }

            await SyncBomLines(bom, bomLines);

            return bom;
        }

        private async Task SyncProductHandlingUnitTypeMappings(
            Product product,
            List<ProductHandlingUnitTypeMapping> recordsToSync
        )
        {
            // Check for duplicates inside the incoming list itself.
            // Fails the request before touching the database or triggering rollbacks later in the pipeline.
            bool hasDuplicates = recordsToSync
                .GroupBy(phutm => new { phutm.HandlingUnitTypeId, phutm.Quantity })
                .Any(g => g.Count() > 1);

            // A duplicate means the same HandlingUnitTypeId and Quantity pair appearing twice. The
            // message text is passed through as it stands.
            if (hasDuplicates)
            {
                throw new InvalidOperationException("Quantidade repetida.");
            }

            // Fetch the current existing state from the database
            var existingRecords = await _productHandlingUnitTypeMappingRepository
                .GetAllAsync(filter: new()
                {
                    ProductId = (Guid)product.Id
                });

            // Partition incoming records based on the presence of a key (Id)

            // Records without an Id are new and need to be inserted
            List<ProductHandlingUnitTypeMapping> recordsToAdd = recordsToSync
                .Where(phutm => phutm.Id == null)
                .ToList();

            // Records with an Id are already saved and need to be checked for structural changes or removal
            List<ProductHandlingUnitTypeMapping> recordsToUpdate = recordsToSync
                .Where(phutm => phutm.Id != null)
                .ToList();

            // Remove from DB anything that exists in the database but wasn't included in the incoming payload
            List<ProductHandlingUnitTypeMapping> recordsToRemove = existingRecords
                .ExceptBy(
                    recordsToUpdate.Select(ps => ps.Id),
                    cps => cps.Id)
                .ToList();

            // Loop and delete explicitly the removed links
            foreach (var recordToRemove in recordsToRemove)
            {
                await _productHandlingUnitTypeMappingRepository.DeleteAsync(recordToRemove);
            }

            // Process explicit insertions of completely new links
            foreach (var recordToAdd in recordsToAdd)
            {
                recordToAdd.ProductId = product.Id;
                await SaveProductHandlingUnitTypeMappingAsync(recordToAdd);
            }

            // Process updates on existing links
            foreach (var recordToUpdate in recordsToUpdate)
            {
                recordToUpdate.ProductId = product.Id;
                await SaveProductHandlingUnitTypeMappingAsync(recordToUpdate);
            }
        }

        /// <summary>
        /// HandlingUnitType and UOM are both required, given either as an id or as a navigation
        /// object.
        /// </summary>
        private async Task<ProductHandlingUnitTypeMapping> SaveProductHandlingUnitTypeMappingAsync(
            ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping
        )
        {
            if (productHandlingUnitTypeMapping.HandlingUnitType != null)
            {
                productHandlingUnitTypeMapping.HandlingUnitTypeId = productHandlingUnitTypeMapping.HandlingUnitType.Id;
                productHandlingUnitTypeMapping.HandlingUnitType = null;
            }

            if (productHandlingUnitTypeMapping.HandlingUnitTypeId == null)
            {
                throw new ArgumentNullException(nameof(productHandlingUnitTypeMapping.HandlingUnitTypeId));
            }

            if (productHandlingUnitTypeMapping.UOM != null)
            {
                productHandlingUnitTypeMapping.UOMId = productHandlingUnitTypeMapping.UOM.Id;
                productHandlingUnitTypeMapping.UOM = null;
            }

            if (productHandlingUnitTypeMapping.UOMId == null)
            {
                throw new ArgumentNullException(nameof(productHandlingUnitTypeMapping.UOMId));
            }

            if (productHandlingUnitTypeMapping.Id == null)
            {
                productHandlingUnitTypeMapping = await _productHandlingUnitTypeMappingRepository.AddAsync(productHandlingUnitTypeMapping);
            }
            else
            {
                productHandlingUnitTypeMapping = await _productHandlingUnitTypeMappingRepository.UpdateAsync(productHandlingUnitTypeMapping);
            }

            return productHandlingUnitTypeMapping;
        }

        /// <summary>
        /// Same sync pattern as the other collections, with no duplicate check.
        /// </summary>
        private async Task SyncProductEggSizeMappings(
            Product product,
            List<ProductEggSizeMapping> productEggSizeMappings
        )
        {
            // Fetch the current existing state from the database
            var existingRecords = await _productEggSizeMappingRepository
                .GetAllAsync(filter: new()
                {
                    ProductId = (Guid)product.Id
                });

            // Partition incoming records based on the presence of a key (Id)

            // Records without an Id are new and need to be inserted
            List<ProductEggSizeMapping> productEggSizeMappingsToAdd = productEggSizeMappings
                .Where(ps => ps.Id == null)
                .ToList();

            // Records with an Id are already saved and need to be checked for structural changes or removal
            List<ProductEggSizeMapping> productEggSizeMappingsToUpdate = productEggSizeMappings
                .Where(ps => ps.Id != null)
                .ToList();

            // Remove from DB anything that exists in the database but wasn't included in the incoming payload
            List<ProductEggSizeMapping> productEggSizeMappingsToRemove = existingRecords
                .ExceptBy(
                    productEggSizeMappingsToUpdate.Select(ps => ps.Id),
                    cps => cps.Id)
                .ToList();

            // Loop and delete explicitly the removed links
            foreach (var productEggSizeMappingToRemove in productEggSizeMappingsToRemove)
            {
                await _productEggSizeMappingRepository.DeleteAsync(productEggSizeMappingToRemove);
            }

            // Process explicit insertions of completely new links
            foreach (var productEggSizeMappingToAdd in productEggSizeMappingsToAdd)
            {
                productEggSizeMappingToAdd.ProductId = product.Id;
                await SaveProductEggSizeMappingAsync(productEggSizeMappingToAdd);
            }

            // Process updates on existing links
            foreach (var productEggSizeMappingToUpdate in productEggSizeMappingsToUpdate)
            {
                productEggSizeMappingToUpdate.ProductId = product.Id;
                await SaveProductEggSizeMappingAsync(productEggSizeMappingToUpdate);
            }
        }

        private async Task<ProductEggSizeMapping> SaveProductEggSizeMappingAsync(ProductEggSizeMapping productEggSizeMapping)
        {
            // Only the EggSize navigation is cleared, and no foreign key is checked here.
            productEggSizeMapping.EggSize = null;

            if (productEggSizeMapping.Id == null)
            {
                productEggSizeMapping = await _productEggSizeMappingRepository.AddAsync(productEggSizeMapping);
            }
            else
            {
                productEggSizeMapping = await _productEggSizeMappingRepository.UpdateAsync(productEggSizeMapping);
            }

            return productEggSizeMapping;
        }

        /// <summary>
        /// Same sync pattern as the other collections. Existing rows are read untracked, straight
        /// from the DbContext.
        /// </summary>
        private async Task SyncPackSpecProducts(
            Product product,
            List<PackSpecProduct> recordsToSync
        )
        {
            // Fetch the current existing state from the database
            var existingRecords = await _dbContext.Set<PackSpecProduct>()
                .AsNoTracking()
                .Where(psp => psp.ProductId == product.Id)
                .ToListAsync();

            // Partition incoming records based on the presence of a key (Id)

            // Records without an Id are new and need to be inserted
            List<PackSpecProduct> recordsToAdd = recordsToSync
                .Where(ps => ps.Id == null)
                .ToList();

            // Records with an Id are already saved and need to be checked for structural changes or removal
            List<PackSpecProduct> recordsToUpdate = recordsToSync
                .Where(ps => ps.Id != null)
                .ToList();

            // Remove from DB anything that exists in the database but wasn't included in the incoming payload
            List<PackSpecProduct> recordsToRemove = existingRecords
                .ExceptBy(
                    recordsToUpdate.Select(ps => ps.Id),
                    cps => cps.Id)
                .ToList();

            // Loop and delete explicitly the removed links
            foreach (var recordToRemove in recordsToRemove)
            {
                await _packSpecProductRepository.DeleteAsync(recordToRemove);
            }

            // Process explicit insertions of completely new links
            foreach (var recordToAdd in recordsToAdd)
            {
                recordToAdd.ProductId = product.Id;
                await SavePackSpecProductAsync(recordToAdd);
            }

            // Process updates on existing links
            foreach (var recordToUpdate in recordsToUpdate)
            {
                recordToUpdate.ProductId = product.Id;
                await SavePackSpecProductAsync(recordToUpdate);
            }
        }

        private async Task<PackSpecProduct> SavePackSpecProductAsync(PackSpecProduct packSpecProduct)
        {
            // The ProductId check cannot fail when called from the sync, because ProductId is set
            // just before the call.
            packSpecProduct.Product = null;

            if (packSpecProduct.ProductId == null)
            {
                throw new ArgumentNullException(nameof(packSpecProduct.ProductId));
            }

            if (packSpecProduct.PackSpec != null)
            {
                packSpecProduct.PackSpecId = packSpecProduct.PackSpec.Id;
                packSpecProduct.PackSpec = null;
            }

            // PackSpec is required; QuantityUOM and TotalQuantityUOM below are reduced to ids but
            // are optional.
            if (packSpecProduct.PackSpecId == null)
            {
                throw new ArgumentNullException(nameof(packSpecProduct.PackSpecId));
            }

            if (packSpecProduct.QuantityUOM != null)
            {
                packSpecProduct.QuantityUOMId = packSpecProduct.QuantityUOM.Id;
                packSpecProduct.QuantityUOM = null;
            }

            if (packSpecProduct.TotalQuantityUOM != null)
            {
                packSpecProduct.TotalQuantityUOMId = packSpecProduct.TotalQuantityUOM.Id;
                packSpecProduct.TotalQuantityUOM = null;
            }

            if (packSpecProduct.Id == null)
            {
                packSpecProduct = await _packSpecProductRepository.AddAsync(packSpecProduct);
            }
            else
            {
                packSpecProduct = await _packSpecProductRepository.UpdateAsync(packSpecProduct);
            }

            return packSpecProduct;
        }
    }
}
