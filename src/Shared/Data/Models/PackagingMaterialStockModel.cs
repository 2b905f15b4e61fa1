/*
 * Pairs a product and UOM with required and available quantities.
 */
using Shared.Data.Entities;

namespace Shared.Data.Models
{
	public class PackagingMaterialStockModel
	{
		public Product? Product { get; set; }

		public UOM? UOM { get; set; }

		public double RequiredQuantity { get; set; }

		public double AvailableQuantity { get; set; }
	}
}
