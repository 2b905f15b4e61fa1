/*
 * Named category that Product references through CategoryId.
 */
namespace Shared.Data.Entities
{
	public class ProductCategory : BaseDBEntity
	{
		public string? Name { get; set; }
	}
}
