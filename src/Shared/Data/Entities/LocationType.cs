/*
 * Kind of location with HasStock and ProducesEggs flags, both filterable through LocationFilter.
 */
namespace Shared.Data.Entities
{
	public class LocationType : BaseDBEntity
	{
		public string? Name { get; set; }

		public bool HasStock { get; set; }

		public bool ProducesEggs { get; set; }
	}
}
