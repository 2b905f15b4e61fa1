/*
 * Works out which packaging materials, and how many of each, are needed to pack a quantity of a
 * product under its pack spec. It walks the levels innermost first, and each level's count feeds
 * the next through previousLayerQuantity. Separator entries are added ahead of a level's own
 * entry. The stock method then fills in availability at a location.
 */
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.DB.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class PackagingMaterialService : IPackagingMaterialService
    {
        private readonly IInventoryRepository _inventoryRepository;
        private readonly IUOMService _uomService;

        public PackagingMaterialService(AppDbContext dbContext, IInventoryRepository inventoryRepository, IUOMService uomService)
        {
            _inventoryRepository = inventoryRepository;
            _uomService = uomService;
        }

        /// <summary>
        /// Needs PackSpec with its levels, materials and UOMs loaded. Without a pack spec the
        /// method returns an empty list.
        /// </summary>
        public async Task<List<PackagingMaterialStockModel>> GetPackagingMaterialsAsync(PackSpecProduct packSpecProduct, double quantity)
        {
            var packSpec = packSpecProduct.PackSpec;
            if (packSpec == null)
            {
                return new List<PackagingMaterialStockModel>();
            }

            var packSpecLevels = packSpec.PackSpecLevels ?? new List<PackSpecLevel>();

            var orderedLevels = packSpecLevels.OrderBy(m => m.LevelNumber);
            var previousLayerQuantity = 0.0;
            var packagingMaterialsStock = new List<PackagingMaterialStockModel>();
            var baseUOM = await _uomService.GetSystemBaseUnitAsync();
            foreach (var level in orderedLevels)
            {
                // Only the first material of each level counts, and First throws if a level has
                // none.
                var material = level.PackSpecMaterials.First();
                double requiredQty = 0.0;
                // Example: a quantity of 10 with a total-quantity factor of 12 gives 120 base
                // units. A level 1 material of 6 at factor 1 needs ceil(120/6) = 20. A level 2
                // material of 8 then needs ceil(20/8) = 3, and level 3 of 3 needs 1. Level 1 is
                // tested first, so a single-level spec uses this formula.
                if (level.LevelNumber == 1)
                {
                    // innermost layer
                    var perPackagingMaterialQuantity = material.Quantity * material.UOM.Factor;
                    var quantityInBaseUOM = quantity * packSpecProduct.TotalQuantityUOM.Factor;

                    requiredQty = Math.Ceiling(quantityInBaseUOM / perPackagingMaterialQuantity);
                }
                else if (level.LevelNumber == packSpecLevels.Count())
                {
                    // outermost layer - 1 per handling unit
                    requiredQty = 1;
                }
                else
                {
                    // Middle levels apply no unit factor.
                    requiredQty = Math.Ceiling(previousLayerQuantity / material.Quantity);
                }

                var stockEntry = new PackagingMaterialStockModel
                {
                    Product = material.Product,
                    UOM = baseUOM,
                    RequiredQuantity = requiredQty,
                    AvailableQuantity = 0
                };

                if (material.QuantityPerLayer > 0)
                {
                    if (material.SeparatorProductId != null)
                    {
                        //calculate number of seperator needed
                        var numOfSeparatorsInThisLayer = Math.Floor((previousLayerQuantity - 1) / material.QuantityPerLayer);
                        if (numOfSeparatorsInThisLayer > 0)
                        {
                            // add seperator entry
                            var separatorEntry = new PackagingMaterialStockModel
                            {
                                Product = material.SeparatorProduct,
                                UOM = baseUOM,
                                RequiredQuantity = numOfSeparatorsInThisLayer,
                                AvailableQuantity = 0,
                            };

                            packagingMaterialsStock.Add(separatorEntry);
                        }
                    }
                }
                packagingMaterialsStock.Add(stockEntry);
                previousLayerQuantity = requiredQty;
            }
            return packagingMaterialsStock;
        }

        /// <summary>
        /// Runs one inventory query for each entry, separators included.
        /// </summary>
        public async Task<List<PackagingMaterialStockModel>> GetPackagingMaterialStockAsync(PackSpecProduct packSpecProduct, double quantity, Guid locationId)
        {
            var packagingMaterials = await GetPackagingMaterialsAsync(packSpecProduct, quantity);

            foreach (var material in packagingMaterials)
            {
                var stockLevels = await _inventoryRepository.GetStockLevelsAsync(new InventoryFilter
                {
                    LocationId = locationId,
                    ProductId = material.Product.Id.Value
                });

                // Sums Available over that product's rows at the location. When there are no rows
                // the total is 0.
                var availableQty = stockLevels
                    .Where(sl => sl.Product.Id == material.Product.Id.Value)
                    .Sum(sl => sl.Available);

                material.AvailableQuantity = availableQty;
            }
            return packagingMaterials;
        }
    }
}
