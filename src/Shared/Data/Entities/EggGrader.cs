/*
 * Egg grader row identified only by Name.
 */
namespace Shared.Data.Entities
{
	public class EggGrader : BaseDBEntity
	{
		public string? Name { get; set; }
	}
}
