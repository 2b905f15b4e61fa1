/*
 * Row linking to an egg grader through EggGraderId.
 */
namespace Shared.Data.Entities
{
	public class EggGraderProductionSystemMapping : BaseDBEntity
	{
		public Guid? EggGraderId { get; set; }
	}
}
