/*
 * Records a quantity of a document line against a lot, origin and destination locations and
 * handling units, with unit details, lay date and producer code stored on the row. It holds
 * DocumentId as well as DocumentLineId, and AppDbContext configures both. Through
 * IAllocationEntity it can be handled alongside other allocation rows.
 */
using Data.Entities.Interfaces;

namespace Shared.Data.Entities
{
	public class DocumentLineAllocation : BaseDBEntity, IAllocationEntity
	{
		public Guid? DocumentId { get; set; }

		public Document? Document { get; set; }

		public Guid? DocumentLineId { get; set; }

		public DocumentLine? DocumentLine { get; set; }

		public Guid? ProductId { get; set; }

		public Product? Product { get; set; }

		public double Quantity { get; set; }

		public double BaseQuantity { get; set; }

		public Guid? UOMId { get; set; }

		public UOM? UOM { get; set; }

		public string? UOMName { get; set; }

		public string? UOMAbbreviation { get; set; }

		public double UOMFactor { get; set; }

		public Guid? LotId { get; set; }

		public Lot? Lot { get; set; }

		public Guid? OriginLocationId { get; set; }

		public Location? OriginLocation { get; set; }

		public Guid? DestinationLocationId { get; set; }

		public Location? DestinationLocation { get; set; }

		public Guid? OriginHandlingUnitId { get; set; }

		public HandlingUnit? OriginHandlingUnit { get; set; }

		public Guid? DestinationHandlingUnitId { get; set; }

		public HandlingUnit? DestinationHandlingUnit { get; set; }

		public DateTime? LayDate { get; set; }

		public string? EggProducerCode { get; set; }
	}
}
