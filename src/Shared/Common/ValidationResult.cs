/*
 * Carries a validation outcome and, on failure, the reason given for it.
 */
namespace Shared.Common
{
	public record ValidationResult(bool IsValid, string Reason)
	{
		public static ValidationResult Success() => new(true, string.Empty);

		public static ValidationResult Fail(string reason) => new(false, reason);

	}
}
