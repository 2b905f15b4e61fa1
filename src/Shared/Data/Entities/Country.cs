/*
 * Country row with Iso2 and Name; Customer links to it through CountryId.
 */
namespace Shared.Data.Entities
{
	public class Country : BaseDBEntity
	{
		public string? Iso2 { get; set; }

		public string? Name { get; set; }
	}
}
