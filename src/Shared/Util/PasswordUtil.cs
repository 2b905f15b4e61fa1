/*
 * HashPassword pairs a fresh random salt with its PBKDF2 key. VerifyPassword splits a stored
 * value, derives the key again from that salt with the same constants, and compares the two
 * results in constant time.
 */
using System.Security.Cryptography;

namespace Shared.Util
{
	// User.PasswordHash: "salt:hash", both base64, PBKDF2-SHA256; made where the user is edited, checked by the Server at login.
	public static class PasswordUtil
	{
		/// <summary>
		/// 16 salt bytes encode to 24 base64 characters and 32 hash bytes to 44, so with the colon
		/// a stored value has 69 characters.
		/// </summary>
		private const int SaltSize = 16;
		private const int HashSize = 32;
		/// <summary>
		/// Verification derives with the current value, so changing it makes every existing stored
		/// hash fail.
		/// </summary>
		private const int Iterations = 100_000;

		public static string HashPassword(string password)
		{
			byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
			byte[] hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, HashSize);

			return $"{Convert.ToBase64String(salt)}:{Convert.ToBase64String(hash)}";
		}

		public static bool VerifyPassword(string password, string? passwordHash)
		{
			// A null value, or one with no colon or with more than one, gives false before any
			// decoding.
			var parts = passwordHash?.Split(':');
			if (parts == null || parts.Length != 2)
				return false;

			// Only a FormatException from malformed base64 becomes false; any other exception
			// propagates.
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
	}
}
