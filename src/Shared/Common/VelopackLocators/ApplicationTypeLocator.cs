/*
 * Gives Velopack the install details of the running app, read from the app's own folders. The
 * constructor looks for Update.exe one level above the permanent data directory. Only when that
 * file exists and the sq.version manifest in the base directory parses does it fill the app id,
 * version, channel, root, update path and content directory, and otherwise those properties stay
 * null. PackagesDir is worked out from RootAppDir through the base class helper each time it is
 * read.
 */
using NuGet.Versioning;
using Shared.Common.Enums;
using Shared.Interfaces;
using Velopack;
using Velopack.Locators;
using Velopack.NuGet;


namespace Shared.Common.VelopackLocators
{
	public class ApplicationTypeLocator : VelopackLocator
	{


		public override string AppId { get; }

		public override string RootAppDir { get; }

		public override string UpdateExePath { get; }

		public override string AppContentDir { get; }

		public override Velopack.SemanticVersion CurrentlyInstalledVersion { get; }

		public override string PackagesDir => CreateSubDirIfDoesNotExist(RootAppDir, "packages");

		public override bool IsPortable => RootAppDir != null && File.Exists(Path.Combine(RootAppDir, ".portable"));

		public override string Channel { get; }

		public override IProcessImpl Process { get; } = new DefaultProcessImpl(Velopack.Logging.NullVelopackLogger.Instance);

		public ApplicationTypeLocator(ApplicationType applicationType, IAppHelperService appHelperService, Microsoft.Extensions.Logging.ILogger logger)
        {

			string dataDir = appHelperService.PermanentDataDirectory;

			string updateFile = Path.Combine(dataDir,"..", "Update.exe");

			if (File.Exists(updateFile))
			{
				if (PackageManifest.TryParseFromFile(Path.Combine(appHelperService.BaseDirectory, "sq.version"), out var manifest))
				{
					AppId = manifest.Id;
					CurrentlyInstalledVersion = manifest.Version;
					RootAppDir = Path.GetDirectoryName(updateFile);
					UpdateExePath = updateFile;
					AppContentDir = appHelperService.BaseDirectory;
					Channel = manifest.Channel;
				}
			}
		}
	}
}
