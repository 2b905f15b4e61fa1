/*
 * Named entity that both Lot and Product reference by id.
 */
namespace Shared.Data.Entities
{
	public class EggProductionSystem : BaseDBEntity
	{
		public string? Name { get; set; }
	}
}
