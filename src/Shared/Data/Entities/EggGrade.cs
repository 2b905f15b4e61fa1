/*
 * Named egg grade; A and B are seeded.
 */
namespace Shared.Data.Entities
{
	public class EggGrade : BaseDBEntity
	{
		public string? Name { get; set; }
	}
}
