/*
 * Mirrors the newest full release of each ApplicationType from a Velopack web feed onto local
 * disk, with one local feed file per application. For each type it reads the remote feed for this
 * OS's channel and picks the highest-version full asset. It skips that asset if it is already
 * present and listed; otherwise it downloads it to a .partial file, moves it into place, and then
 * rewrites the local feed to list only that asset. The feed is written after the move, so any file
 * it lists is complete.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Server.Configuration;
using Shared.Common.Enums;
using Shared.Interfaces;
using Velopack;
using Velopack.Logging;
using Velopack.Sources;

namespace Server.Services
{
    public class UpdateDownloaderService
    {
        private readonly IAppHelperService _appHelperService;
        private readonly AppSettings _appSettings;
        private readonly ILogger<UpdateDownloaderService> _logger;

        public UpdateDownloaderService(IAppHelperService appHelperService, AppSettings appSettings, ILogger<UpdateDownloaderService> logger)
        {
            _appHelperService = appHelperService;
            _appSettings = appSettings;
            _logger = logger;
        }

        // Downloads the newest full release of each application from the update source into UpdatesDirectory/<ApplicationType>,
        // next to a releases.{channel}.json feed that lists it (where VelopackService.GetLocalUpdateInfo looks).
        public async Task DownloadUpdatesAsync(CancellationToken cancellationToken)
        {
            // When no UpdateUrl is set, the method does nothing.
            if (string.IsNullOrWhiteSpace(_appSettings.UpdateUrl))
            {
                return;
            }

            // The channel is the OS short name, so both the remote feed and the local releases
            // file are chosen per OS.
            var channel = VelopackRuntimeInfo.GetOsShortName(VelopackRuntimeInfo.SystemOs);

            foreach (var applicationType in Enum.GetValues<ApplicationType>())
            {
                // TrimEnd keeps a trailing slash in UpdateUrl from doubling: base/ and base both
                // give base/<type>/.
                var source = new SimpleWebSource(_appSettings.UpdateUrl.TrimEnd('/') + "/" + applicationType + "/");
                // If reading a feed throws, the run ends for the remaining types, and the
                // background caller logs the error.
                var remoteFeed = await source.GetReleaseFeed(NullVelopackLogger.Instance, null, channel);
                // Delta assets are ignored. MaxBy returns null when there is no full asset, and
                // that type is then skipped.
                var asset = remoteFeed.Assets.Where(a => a.Type == VelopackAssetType.Full).MaxBy(a => a.Version);
                if (asset == null)
                {
                    continue;
                }

                var directory = Path.Join(_appHelperService.UpdatesDirectory, applicationType.ToString());
                Directory.CreateDirectory(directory);
                var localFile = Path.Join(directory, asset.FileName);
                var feedFile = Path.Join(directory, $"releases.{channel}.json");

                // The skip needs all three: the package file exists, the feed file exists, and the
                // feed lists that file name. A package the feed does not list is downloaded again.
                if (File.Exists(localFile) && File.Exists(feedFile) && VelopackAssetFeed.FromJson(File.ReadAllText(feedFile)).Assets.Any(a => a.FileName == asset.FileName))
                {
                    continue;
                }

                // Downloading under a .partial name means a cancelled or failed transfer never
                // leaves a half file under the final name, which the check above would otherwise
                // accept.
                var partialFile = localFile + ".partial";
                await source.DownloadReleaseEntry(NullVelopackLogger.Instance, asset, partialFile, _ => { }, cancellationToken);
                // The overwrite flag replaces any earlier copy under the same name.
                File.Move(partialFile, localFile, true);

                // The feed lists only this asset, so files from older versions stay on disk but
                // are no longer listed. Version is written with ToFullString.
                var localFeed = new
                {
                    Assets = new[]
                    {
                        new { asset.PackageId, Version = asset.Version.ToFullString(), Type = asset.Type.ToString(), asset.FileName, asset.SHA1, asset.SHA256, asset.Size }
                    }
                };
                // Writing the feed after the move means it never lists a file that is not fully in
                // place.
                File.WriteAllText(feedFile, JsonSerializer.Serialize(localFeed));

                _logger.LogInformation("Downloaded {ApplicationType} {Version}", applicationType, asset.Version);
            }
        }
    }
}
