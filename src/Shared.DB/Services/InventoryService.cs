/*
 * Read-only facade over the inventory repository: each method passes its arguments straight
 * through and returns the repository's result. Unlike the entity services, it takes no database
 * context or event store and derives from no base class.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.DB.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class InventoryService(IInventoryRepository inventoryRepository) : IInventoryService
    {
        /// <summary>
        /// The only dependency; every query goes through it.
        /// </summary>
        private readonly IInventoryRepository _inventoryRepository = inventoryRepository;

        public async Task<List<RawStockLevel>> GetRawStockLevelsAsync(InventoryFilter? filter = null)
        {
            return await _inventoryRepository.GetRawStockLevelsAsync(filter);
        }

        public async Task<List<StockLevel>> GetStockLevelsAsync(InventoryFilter? filter = null)
        {
            return await _inventoryRepository.GetStockLevelsAsync(filter);
        }

        /// <summary>
        /// A null productTypeId passes through as null, and any narrowing by product type is up to
        /// the repository.
        /// </summary>
        public async Task<List<HandlingUnit>> GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[]? includes = null)
        {
            return await _inventoryRepository.GetHandlingUnitsInLocationAsync(locationId, productTypeId, includes);
        }

        public async Task<List<StockMovement>> GetStockHistoryAsync(Guid productId, InventoryFilter? filter = null)
        {
            return await _inventoryRepository.GetStockHistoryAsync(productId, filter);
        }

        public async Task<StockBalance> GetStockBalanceAsync(Guid productId)
        {
            return await _inventoryRepository.GetStockBalanceAsync(productId);
        }

        /// <summary>
        /// The result maps Guid keys to double values as the repository builds them.
        /// </summary>
        public async Task<Dictionary<Guid, double>> GetCurrentStockForProductsAsync(List<Guid> productIds)
        {
            return await _inventoryRepository.GetCurrentStockForProductsAsync(productIds);
        }
    }
}
