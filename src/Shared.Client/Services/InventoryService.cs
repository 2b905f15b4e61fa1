/*
 * Read-only inventory queries over the API hub. It covers raw and aggregated stock levels under an
 * optional filter, handling units in a location, per-product movement history and balance, and
 * current stock for several products at once. Every call forwards its arguments and returns the
 * hub's result without events or caching.
 */
using Shared.Client.Interfaces;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Entities;

namespace Shared.Client.Services;

public class InventoryService : IInventoryService
{
    private readonly IApiClient _apiClient;

    /// <summary>
    /// Raw and plain stock levels take the same optional InventoryFilter, and a null filter is
    /// forwarded as null.
    /// </summary>
    public async Task<List<RawStockLevel>> GetRawStockLevelsAsync(InventoryFilter filter = null)
    {
        return await _apiClient.Hub.Inventory_GetRawStockLevelsAsync(filter);
    }

    public async Task<List<StockLevel>> GetStockLevelsAsync(InventoryFilter filter = null)
    {
        return await _apiClient.Hub.Inventory_GetStockLevelsAsync(filter);
    }

    public async Task<List<HandlingUnit>> GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[] includes = null)
    {
        return await _apiClient.Hub.Inventory_GetHandlingUnitsInLocationAsync(locationId, productTypeId, includes);
    }

    public async Task<List<StockMovement>> GetStockHistoryAsync(Guid productId, InventoryFilter filter = null)
    {
        return await _apiClient.Hub.Inventory_GetStockHistoryAsync(productId, filter);
    }

    public async Task<StockBalance> GetStockBalanceAsync(Guid productId)
    {
        return await _apiClient.Hub.Inventory_GetStockBalanceAsync(productId);
    }

    /// <summary>
    /// The result maps each product id to a double quantity. Ids the hub leaves out of the map are
    /// not filled in here.
    /// </summary>
    public async Task<Dictionary<Guid, double>> GetCurrentStockForProductsAsync(List<Guid> productIds)
    {
        return await _apiClient.Hub.Inventory_GetCurrentStockForProductsAsync(productIds);
    }

    public InventoryService(IApiClient apiClient)
    {
        _apiClient = apiClient;
    }
}
