using System.Security.Cryptography;
using Shared.Data.Entities;
using Shared.DB.Interfaces;
using Shared.Interfaces;

namespace Shared.DB.Services
{
    public class AuthService(IUserRepository userRepository) : IAuthService
    {
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 100_000;

        private readonly IUserRepository _userRepository = userRepository;

        public async Task<(User user, string secret)?> Login(string username, string password)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                return null;

            var user = await _userRepository.FindByUsernameAsync(username);
            if (user == null || !VerifyPassword(password, user.PasswordHash))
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

        // "salt:hash", both base64, PBKDF2-SHA256.
        public static string HashPassword(string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, HashSize);

            return $"{Convert.ToBase64String(salt)}:{Convert.ToBase64String(hash)}";
        }

        public static bool VerifyPassword(string password, string? passwordHash)
        {
            var parts = passwordHash?.Split(':');
            if (parts == null || parts.Length != 2)
                return false;

            try
            {
                byte[] salt = Convert.FromBase64String(parts[0]);
                byte[] expected = Convert.FromBase64String(parts[1]);
                if (expected.Length != HashSize)
                    return false;

                byte[] actual = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, HashSize);

                return CryptographicOperations.FixedTimeEquals(actual, expected);
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static string NewSecret()
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        }
    }
}
