/*
 * Kinds of application the shared code can run as; Server is the only one.
 */
namespace Shared.Common.Enums
{
	public enum ApplicationType
	{
		Server
	}
}
