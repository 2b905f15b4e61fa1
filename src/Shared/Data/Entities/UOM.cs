/*
 * UOM with name, abbreviation, a numeric Factor and a system base unit flag.
 */
namespace Shared.Data.Entities
{
	public class UOM : BaseDBEntity
	{
		public string? Name { get; set; }

		public string? Abbreviation { get; set; }

		public double Factor { get; set; }

		public bool IsSystemBaseUnit { get; set; }
	}
}
