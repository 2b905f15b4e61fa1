/*
 * Entity that adds just a nullable Name to BaseDBEntity.
 */
namespace Shared.Data.Entities
{
	public class EggGraderType : BaseDBEntity
	{
		public string? Name { get; set; }
	}
}
