/*
 * Location that nests through Parent and Children, belongs to a LocationType, carries address
 * fields with a Country, and lists its own Terminals.
 */
namespace Shared.Data.Entities
{
	public class Location : BaseDBEntity
	{
		public string? Code { get; set; }

		public string? Name { get; set; }

		public Guid? ParentId { get; set; }

		public Location? Parent { get; set; }

		public List<Location>? Children { get; set; }

		public Guid? TypeId { get; set; }

		public LocationType? Type { get; set; }

		public bool Active { get; set; }

		/// <summary>
		/// A per-location flag, kept apart from the HasStock and ProducesEggs flags that sit on
		/// LocationType.
		/// </summary>
		public bool ReceivesEggs { get; set; }

		public string? EggProducerCode { get; set; }

		public string? Address { get; set; }

		public string? City { get; set; }

		public string? PostalCode { get; set; }

		public Guid? CountryId { get; set; }

		public Country? Country { get; set; }

		public List<Terminal>? Terminals { get; set; }
	}
}
