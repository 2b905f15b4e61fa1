/*
 * Development or production runtime; DEVELOPMENT is value zero and therefore the default.
 */
namespace Shared.Common.Enums
{
	public enum RuntimeEnvironment
	{
		DEVELOPMENT,
		PRODUCTION
	}
}
