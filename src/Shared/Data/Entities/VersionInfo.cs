/*
 * Entity that adds no members of its own to BaseDBEntity.
 */
namespace Shared.Data.Entities
{
	public class VersionInfo : BaseDBEntity
	{
	}
}
