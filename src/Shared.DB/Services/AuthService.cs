/*
 * Checks credentials against users from the repository and, on success, pairs the user with a
 * fresh random secret; any failure yields null.
 */
using System.Security.Cryptography;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Interfaces;
using Shared.Util;

namespace Shared.DB.Services
{
    public class AuthService(IUserRepository userRepository) : IAuthService
    {
        private readonly IUserRepository _userRepository = userRepository;

        public async Task<(User user, string secret)?> Login(string username, string password)
        {
            // An empty username or password ends here without a repository call.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                return null;

            var user = await _userRepository.FindByUsernameAsync(username);
            // An unknown user and a wrong password both return null, so a caller cannot tell them
            // apart.
            if (user == null || !PasswordUtil.VerifyPassword(password, user.PasswordHash))
                return null;

            return (user, NewSecret());
        }

        public async Task<(User user, string secret)?> LoginWithPinCode(string pinCode)
        {
            if (string.IsNullOrEmpty(pinCode))
                return null;

            var user = await _userRepository.FindByPinCodeAsync(pinCode);
            if (user == null)
                return null;

            return (user, NewSecret());
        }

        private static string NewSecret()
        {
            // 32 bytes from the cryptographic random generator, Base64-encoded into a 44-character
            // string; each login gets a new one.
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        }
    }
}
