/*
 * Per type-and-status flags, all false by default; GT at in_transit, for example, sets only
 * MovesStockOut.
 */
namespace Shared.Data.Entities
{
	public class DocumentTypeDocumentStatusMapping : BaseDBEntity
	{
		public Guid? DocumentTypeId { get; set; }

		public Guid? DocumentStatusId { get; set; }

		public bool MovesStockIn { get; set; }

		public bool MovesStockOut { get; set; }

		public bool MovesIncoming { get; set; }

		public bool MovesOutgoing { get; set; }
	}
}
