/*
 * Named entity referenced by Product and by ProductEggSizeMapping rows.
 */
namespace Shared.Data.Entities
{
	public class EggSize : BaseDBEntity
	{
		public string? Name { get; set; }
	}
}
