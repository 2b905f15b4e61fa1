/*
 * A date and quantity tied to an optional Location and Document.
 */
using Shared.Data.Entities;

namespace Shared.Data.Models
{
	public class StockMovement
	{
		public DateTime Date { get; set; }

		public double Quantity { get; set; }

		public Location? Location { get; set; }

		public Document? Document { get; set; }
	}
}
