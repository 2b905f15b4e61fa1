/*
 * Lot identified by a code, linked to a LotType, Series, Product and EggProductionSystem, with an
 * egg producer code and optional lay date.
 */
namespace Shared.Data.Entities
{
	public class Lot : BaseDBEntity
	{
		public string? Code { get; set; }

		public Guid? LotTypeId { get; set; }

		public LotType? LotType { get; set; }

		public Guid? SeriesId { get; set; }

		public Series? Series { get; set; }

		public Guid? ProductId { get; set; }

		public Product? Product { get; set; }

		/// <summary>
		/// Product also has an EggProductionSystemId, so a lot's value and its product's value are
		/// stored separately and can differ.
		/// </summary>
		public Guid? EggProductionSystemId { get; set; }

		public EggProductionSystem? EggProductionSystem { get; set; }

		public string? EggProducerCode { get; set; }

		public DateTime? LayDate { get; set; }
	}
}
