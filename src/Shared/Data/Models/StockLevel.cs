/*
 * Same keys as RawStockLevel, but with an Available quantity beside Quantity instead of a
 * StockStatus.
 */
using Shared.Data.Entities;

namespace Shared.Data.Models
{
	public class StockLevel
	{
		public Product? Product { get; set; }

		public Location? Location { get; set; }

		public HandlingUnit? HandlingUnit { get; set; }

		public Lot? Lot { get; set; }

		public UOM? UOM { get; set; }

		public double UOMFactor { get; set; }

		public double Quantity { get; set; }

		public double Available { get; set; }
	}
}
