/*
 * Entity that declares no members beyond those of BaseDBEntity.
 */
namespace Shared.Data.Entities
{
	public class ProductionState : BaseDBEntity
	{
	}
}
