/*
 * Four quantity figures: on hand, incoming, in transit and outgoing.
 */
namespace Shared.Data.Models
{
	public class StockBalance
	{
		public double OnHand { get; set; }

		public double Incoming { get; set; }

		public double InTransit { get; set; }

		public double Outgoing { get; set; }
	}
}
