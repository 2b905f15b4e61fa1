/*
 * Single query that turns a PackSpecProduct, a quantity and a location id into packaging material
 * stock models.
 */
using Shared.Data.Entities;
using Shared.Data.Models;

namespace Shared.Interfaces
{
	public interface IPackagingMaterialService
	{
		Task<List<PackagingMaterialStockModel>> GetPackagingMaterialStockAsync(PackSpecProduct packSpecProduct, double quantity, Guid locationId);
	}
}
