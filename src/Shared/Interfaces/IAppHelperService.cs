/*
 * Exposes the runtime version as a NuGet SemanticVersion and several directory paths.
 */
using NuGet.Versioning;

namespace Shared.Interfaces
{
	public interface IAppHelperService
	{
		SemanticVersion RuntimeVersion { get; }

		string BaseDirectory { get; }

		string PermanentDirectory { get; }

		string PermanentDataDirectory { get; }

		string UpdatesDirectory { get; }
	}
}
