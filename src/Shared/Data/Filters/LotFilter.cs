/*
 * Lot criteria by series, product, Code and a separate CodeSearch string.
 */
namespace Shared.Data.Filters
{
	public class LotFilter
	{
		public Guid? SeriesId { get; set; }

		public Guid? ProductId { get; set; }

		public string? Code { get; set; }

		public string? CodeSearch { get; set; }
	}
}
