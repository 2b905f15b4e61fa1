/*
 * Product criteria; ProductTypeIds and ExcludedProductIds are lists, the rest single nullable
 * values including HasBOM.
 */
namespace Shared.Data.Filters
{
	public class ProductFilter
	{
		public Guid? ActivityStatusId { get; set; }

		public Guid? EggProductionSystemId { get; set; }

		public List<Guid>? ProductTypeIds { get; set; }

		public Guid? UOMId { get; set; }

		public bool? HasBOM { get; set; }

		public List<Guid>? ExcludedProductIds { get; set; }
	}
}
