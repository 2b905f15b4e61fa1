/*
 * Stock query contract that, unlike the other repository interfaces here, does not extend the base
 * entity repository and declares no writes.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;

namespace Shared.DB.Interfaces
{
    public interface IInventoryRepository
    {
        Task<List<RawStockLevel>> GetRawStockLevelsAsync(InventoryFilter? filter = null);
        Task<List<StockLevel>> GetStockLevelsAsync(InventoryFilter? filter = null);
        Task<List<HandlingUnit>> GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[]? includes = null);
        Task<List<StockMovement>> GetStockHistoryAsync(Guid productId, InventoryFilter? filter = null);
        Task<StockBalance> GetStockBalanceAsync(Guid productId);
        /// <summary>
        /// Takes a list of product ids and returns a map from each product id to a double.
        /// </summary>
        Task<Dictionary<Guid, double>> GetCurrentStockForProductsAsync(List<Guid> productIds);
    }
}
