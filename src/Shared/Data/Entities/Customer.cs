/*
 * Customer master data: code, VAT number, name, two address lines, city, postal code, country
 * link, phone numbers, email, CAE and an Active flag. Document refers to it by CustomerId and
 * keeps its own CustomerName column.
 */
namespace Shared.Data.Entities
{
	public class Customer : BaseDBEntity
	{
		public string? Code { get; set; }

		public string? VatNumber { get; set; }

		public string? Name { get; set; }

		public string? Address { get; set; }

		public string? Address2 { get; set; }

		public string? City { get; set; }

		public string? PostalCode { get; set; }

		public Guid? CountryId { get; set; }

		public Country? Country { get; set; }

		public string? Phone { get; set; }

		public string? Mobile { get; set; }

		public string? Email { get; set; }

		public string? CAE { get; set; }

		public bool Active { get; set; }
	}
}
