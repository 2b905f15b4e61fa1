/*
 * Nullable Active and SuppliesEggs flags for selecting suppliers.
 */
namespace Shared.Data.Filters
{
	public class SupplierFilter
	{
		public bool? Active { get; set; }

		public bool? SuppliesEggs { get; set; }
	}
}
