/*
 * BOM header: product, name, FreshEggQuantity and BaseQuantity, an activity status, and its
 * BOMLine rows.
 */
namespace Shared.Data.Entities
{
	public class BOM : BaseDBEntity
	{
		public Guid? ProductId { get; set; }

		public string? Name { get; set; }

		public int FreshEggQuantity { get; set; }

		public int BaseQuantity { get; set; }

		public Guid? ActivityStatusId { get; set; }

		public ActivityStatus? ActivityStatus { get; set; }

		public List<BOMLine>? Lines { get; set; }
	}
}
