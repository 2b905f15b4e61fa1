/*
 * One line of a Document: product, ordered and actual quantities each in line units and base
 * units, unit details stored on the line, SSCC and GTIN, and allocations. OriginDocumentLineId
 * links to another line, while OriginDocumentId and OriginDocumentLineNumber are plain columns,
 * the number defaulting to 0.
 */
namespace Shared.Data.Entities
{
	public class DocumentLine : BaseDBEntity
	{
		public Guid? DocumentId { get; set; }

		public Document? Document { get; set; }

		public string? LineType { get; set; }

		public int LineNumber { get; set; }

		public Guid? OriginDocumentId { get; set; }

		public int OriginDocumentLineNumber { get; set; }

		public Guid? OriginDocumentLineId { get; set; }

		public DocumentLine? OriginDocumentLine { get; set; }

		public Guid? ProductId { get; set; }

		public Product? Product { get; set; }

		public string? Description { get; set; }

		public string? ProductReference { get; set; }

		public double OrderedQuantity { get; set; }

		public double OrderedBaseQuantity { get; set; }

		public double Quantity { get; set; }

		public double BaseQuantity { get; set; }

		public Guid? UOMId { get; set; }

		public UOM? UOM { get; set; }

		public string? UOMName { get; set; }

		public string? UOMAbbreviation { get; set; }

		public double UOMFactor { get; set; }

		public string? SSCC { get; set; }

		public string? GTIN { get; set; }

		public List<DocumentLineAllocation>? DocumentLineAllocations { get; set; }
	}
}
