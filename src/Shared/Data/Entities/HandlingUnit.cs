/*
 * Labeled unit with a counter and date, tied to a Series and carrying location and series codes as
 * plain strings.
 */
namespace Shared.Data.Entities
{
	public class HandlingUnit : BaseDBEntity
	{
		/// <summary>
		/// The type is held by id only; unlike Series, there is no navigation property for it.
		/// </summary>
		public Guid? HandlingUnitTypeId { get; set; }

		public string? LabelCode { get; set; }

		public int Counter { get; set; }

		public DateTime Date { get; set; }

		public Guid? SeriesId { get; set; }

		public Series? Series { get; set; }

		public string? SeriesCode { get; set; }

		public string? LocationCode { get; set; }
	}
}
