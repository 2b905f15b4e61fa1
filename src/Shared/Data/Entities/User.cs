/*
 * User account with username, name, email, a PIN code and a password hash.
 */
namespace Shared.Data.Entities
{
	public class User : BaseDBEntity
	{
		public string? Username { get; set; }

		public string? Name { get; set; }

		public string? Email { get; set; }

		public string? PinCode { get; set; }

		public string? PasswordHash { get; set; }
	}
}
