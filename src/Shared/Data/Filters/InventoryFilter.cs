/*
 * Nullable criteria for inventory queries: a date range, product, product type, location, handling
 * unit and lot code.
 */
namespace Shared.Data.Filters
{
	public class InventoryFilter
	{
		public DateTime? StartDate { get; set; }

		public DateTime? EndDate { get; set; }

		public Guid? ProductId { get; set; }

		public Guid? ProductTypeId { get; set; }

		public Guid? LocationId { get; set; }

		public Guid? HandlingUnitId { get; set; }

		public string? LotCode { get; set; }
	}
}
