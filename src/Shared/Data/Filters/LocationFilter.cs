/*
 * Nullable criteria for locations: parent, type, the egg and stock flags, and active state.
 */
namespace Shared.Data.Filters
{
	public class LocationFilter
	{
		public Guid? ParentId { get; set; }

		public Guid? TypeId { get; set; }

		public bool? ProducesEggs { get; set; }

		public bool? HasStock { get; set; }

		public bool? ReceivesEggs { get; set; }

		public bool? Active { get; set; }
	}
}
