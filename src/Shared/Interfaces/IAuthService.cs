/*
 * Login by credentials or by PIN; each result is a nullable user-and-secret pair.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IAuthService
	{
		Task<(User user, string secret)?> Login(string username, string password);
		Task<(User user, string secret)?> LoginWithPinCode(string pinCode);
	}
}
