/*
 * Lot category holding just a nullable Code string.
 */
namespace Shared.Data.Entities
{
	public class LotType : BaseDBEntity
	{
		public string? Code { get; set; }
	}
}
