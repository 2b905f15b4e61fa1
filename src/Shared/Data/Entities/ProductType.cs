/*
 * Product type with code and name, referenced by Product and SupplierProductType.
 */
namespace Shared.Data.Entities
{
	public class ProductType : BaseDBEntity
	{
		public string? Code { get; set; }

		public string? Name { get; set; }
	}
}
