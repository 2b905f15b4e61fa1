/*
 * Optional product and egg size ids for selecting ProductEggSizeMapping rows.
 */
namespace Shared.Data.Filters
{
	public class ProductEggSizeMappingFilter
	{
		public Guid? ProductId { get; set; }

		public Guid? EggSizeId { get; set; }
	}
}
