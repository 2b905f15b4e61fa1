/*
 * Optional product, handling unit type and UOM ids for mapping lookups.
 */
namespace Shared.Data.Filters
{
	public class ProductHandlingUnitTypeMappingFilter
	{
		public Guid? ProductId { get; set; }

		public Guid? HandlingUnitTypeId { get; set; }

		public Guid? UOMId { get; set; }
	}
}
