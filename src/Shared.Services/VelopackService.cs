/*
 * Reads the locally stored update packages for each application type through Velopack. Each type
 * gets its own folder under the shared Updates directory, named after the enum value. That folder
 * is wrapped in a file-based update source, which is created on first use and cached per type. The
 * newest full package in that source's release feed is returned.
 */
using Microsoft.Extensions.Logging;
using Shared.Common.Enums;
using Shared.Interfaces;
using Velopack;
using Velopack.Sources;

namespace Shared.Services;

public class VelopackService
{
    private readonly IAppHelperService _appHelperService;
    private readonly ILogger<VelopackService> _logger;
    private Dictionary<ApplicationType, IUpdateSource> _localSources = new();
    private Dictionary<ApplicationType, IUpdateSource> _remoteSources = new();

    public VelopackService(
        IAppHelperService appHelperService,
        ILogger<VelopackService> logger
    )
    {
        _appHelperService = appHelperService;
        _logger = logger;
    }

    private string GetAppUpdateDirectory(ApplicationType applicationType)
    {
        var dir = Path.Join(_appHelperService.UpdatesDirectory, applicationType.ToString());
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        return dir;
    }

    private IUpdateSource GetLocalSource(ApplicationType applicationType)
    {
        // Cached sources are reused, so the folder is checked and created only on the first
        // request for each type.
        if (_localSources.TryGetValue(applicationType, out IUpdateSource? source))
        {
            return source;
        }

        _localSources[applicationType] = new SimpleFileSource(new DirectoryInfo(GetAppUpdateDirectory(applicationType)));

        return _localSources[applicationType];
    }
    
    public async Task<VelopackAsset?> GetLocalUpdateInfo(ApplicationType applicationType)
    {
        var source = GetLocalSource(applicationType);
        var releaseFeed = await source.GetReleaseFeed(Velopack.Logging.NullVelopackLogger.Instance, null, VelopackRuntimeInfo.GetOsShortName(VelopackRuntimeInfo.SystemOs));

        // Delta packages are ignored, and when the feed has no full packages MaxBy yields null.
        return releaseFeed.Assets
            .Where(r => r.Type == VelopackAssetType.Full)
            .MaxBy(x => x.Version);
    }
}
