/*
 * Entity with only the columns inherited from BaseDBEntity.
 */
namespace Shared.Data.Entities
{
	public class Company : BaseDBEntity
	{
	}
}
