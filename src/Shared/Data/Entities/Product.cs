/*
 * Product master record with identifying codes, expiry days and a quality control flag, optional
 * references to category, type, UOM, egg attributes, stock tracking type and activity status, and
 * child collections of BOMs, suppliers, mappings and pack spec products.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.Data.Entities
{
	public class Product : BaseDBEntity
	{
		public string? Reference { get; set; }

		public string? Name { get; set; }

		public string? GTIN { get; set; }

		public string? Barcode { get; set; }

		public int ExpirationDays { get; set; }

		public bool HasQualityControl { get; set; }

		public Guid? CategoryId { get; set; }

		public ProductCategory? Category { get; set; }

		public Guid? ProductTypeId { get; set; }

		public ProductType? ProductType { get; set; }

		public Guid? UOMId { get; set; }

		public UOM? UOM { get; set; }

		public Guid? EggGradeId { get; set; }

		public EggGrade? EggGrade { get; set; }

		public Guid? EggProductionSystemId { get; set; }

		public EggProductionSystem? EggProductionSystem { get; set; }

		public Guid? EggSizeId { get; set; }

		public EggSize? EggSize { get; set; }

		public Guid? StockTrackingTypeId { get; set; }

		public StockTrackingType? StockTrackingType { get; set; }

		public Guid? ActivityStatusId { get; set; }

		public ActivityStatus? ActivityStatus { get; set; }

		public List<BOM>? BOMs { get; set; }

		public List<ProductSupplier>? ProductSuppliers { get; set; }

		public List<ProductHandlingUnitTypeMapping>? ProductHandlingUnitTypeMappings { get; set; }

		public List<ProductEggSizeMapping>? ProductEggSizeMappings { get; set; }

		public List<PackSpecProduct>? PackSpecProducts { get; set; }

		/// <summary>
		/// NotMapped excludes this from the database mapping, so it is neither loaded nor saved
		/// with the product and must be set by code; unlike PackSpecProducts it holds a single
		/// spec.
		/// </summary>
		[NotMapped]
		public PackSpec? PackSpec { get; set; }
	}
}
