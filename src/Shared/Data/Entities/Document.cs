/*
 * Header of a document: type, series and number, status, dates, origin and destination locations,
 * customer or supplier, driver and vehicle, production data and totals, plus its lines and
 * packaging allocations. Many references keep a value in a column of their own next to the id.
 * Examples are DocumentTypeCode beside DocumentTypeId, and the origin location's name, address,
 * city, postal code and country beside OriginLocationId, so the header carries these values apart
 * from the referenced rows. AppDbContext wires OriginLocation, DestinationLocation and
 * RelatedDocument explicitly because two of them target Location and one targets Document itself.
 */
namespace Shared.Data.Entities
{
	public class Document : BaseDBEntity
	{
		public Guid? DocumentTypeId { get; set; }

		public DocumentType? DocumentType { get; set; }

		public string? DocumentTypeCode { get; set; }

		public string? DocumentTypeDescription { get; set; }

		public Guid? SeriesId { get; set; }

		public Series? Series { get; set; }

		public string? SeriesCode { get; set; }

		public int Number { get; set; }

		public Guid? DocumentStatusId { get; set; }

		public DocumentStatus? DocumentStatus { get; set; }

		public string? Barcode { get; set; }

		public DateTime Date { get; set; }

		public Guid? RelatedDocumentId { get; set; }

		public Document? RelatedDocument { get; set; }

		public Guid? OriginLocationId { get; set; }

		public Location? OriginLocation { get; set; }

		public string? OriginLocationName { get; set; }

		public string? OriginLocationAddress { get; set; }

		public string? OriginLocationCity { get; set; }

		public string? OriginLocationPostalCode { get; set; }

		public string? OriginLocationCountryName { get; set; }

		public Guid? DestinationLocationId { get; set; }

		public Location? DestinationLocation { get; set; }

		public string? DestinationLocationName { get; set; }

		public string? DestinationLocationAddress { get; set; }

		public string? DestinationLocationCity { get; set; }

		public string? DestinationLocationPostalCode { get; set; }

		public string? DestinationLocationCountryName { get; set; }

		public Guid? CustomerId { get; set; }

		public Customer? Customer { get; set; }

		public string? CustomerName { get; set; }

		public Guid? SupplierId { get; set; }

		public Supplier? Supplier { get; set; }

		public string? SupplierName { get; set; }

		public string? SupplierDocumentReference { get; set; }

		public Guid? ProductId { get; set; }

		public Product? Product { get; set; }

		public Guid? BOMId { get; set; }

		public BOM? BOM { get; set; }

		public Guid? DriverId { get; set; }

		public Driver? Driver { get; set; }

		public string? DriverName { get; set; }

		public Guid? VehicleId { get; set; }

		public Vehicle? Vehicle { get; set; }

		public string? VehicleModel { get; set; }

		public string? VehicleLicensePlate { get; set; }

		public DateTime? LayDate { get; set; }

		public DateTime? ProductionDate { get; set; }

		public DateTime? DispatchDate { get; set; }

		public DateTime? EstimatedArrivalDate { get; set; }

		public DateTime? ShipmentDate { get; set; }

		public double? ProductionQuantity { get; set; }

		public string? ProductionLot { get; set; }

		/// <summary>
		/// ProductionQuantity is nullable while TotalQuantity is not, so a document with no
		/// production data has null for the former but 0 for the total.
		/// </summary>
		public double TotalQuantity { get; set; }

		/// <summary>
		/// Employees are stored as an id and a name with no navigation, so no foreign key ties
		/// these columns to Employee.
		/// </summary>
		public Guid? CreatedByEmployeeId { get; set; }

		public string? CreatedByEmployeeName { get; set; }

		public Guid? UpdatedByEmployeeId { get; set; }

		public string? UpdatedByEmployeeName { get; set; }

		/// <summary>
		/// Neither collection has an initializer, so each is null unless loaded, for example
		/// through Include, rather than empty.
		/// </summary>
		public List<DocumentLine>? DocumentLines { get; set; }

		public List<PackagingMaterialAllocation>? PackagingMaterialAllocations { get; set; }
	}
}
