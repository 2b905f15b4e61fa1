/*
 * Status row identified by Code, such as the seeded active and inactive.
 */
namespace Shared.Data.Entities
{
	public class ActivityStatus : BaseDBEntity
	{
		public string? Code { get; set; }

		public string? Description { get; set; }
	}
}
