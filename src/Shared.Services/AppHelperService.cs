/*
 * Collects the application's identity and file-system layout once, at construction, and exposes
 * them through init-only properties. The constructor reads the executing assembly's version and
 * the ASPNETCORE_ENVIRONMENT variable. It derives every path from
 * AppDomain.CurrentDomain.BaseDirectory and then creates the writable data folders. Base paths sit
 * beside the binaries. Permanent paths move one level up when the app is installed, which keeps
 * data outside the binary folder.
 */
using System.Reflection;
using NuGet.Versioning;
using Shared.Common.Enums;
using Shared.Interfaces;

namespace Shared.Services;

public class AppHelperService : IAppHelperService
{
    public ApplicationType ApplicationType { get; init; }
    public SemanticVersion RuntimeVersion { get; init; }
    public RuntimeEnvironment Environment { get; init; }
    public bool IsInstalled { get; init; }
    public SemanticVersion InstalledVersion { get; init; }
    public string BaseDirectory { get; init; }
    public string BaseDataDirectory { get; init; }
    public string PermanentDirectory { get; init; }
    public string PermanentDataDirectory { get; init; }
    public string LogsDirectory { get; init; }
    public string BaseReportsDirectory { get; init; }
    public string PermanentReportsDirectory { get; init; }
    public string UpdatesDirectory { get; init; }
    public string TempDirectory { get; init; }

    public AppHelperService(
        ApplicationType applicationType,
        bool isInstalled,
        SemanticVersion? installedVersion = null
    )
    {
        var assembly = Assembly.GetExecutingAssembly();
        var version = assembly.GetName().Version;
        var environment = System.Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") ?? "Production";

        ApplicationType = applicationType;
        // Only the major, minor and build parts are kept, so the revision part of the assembly
        // version is dropped.
        RuntimeVersion = new SemanticVersion(version.Major, version.Minor, version.Build);
        // Only the exact, case-sensitive value "Development" selects DEVELOPMENT. An unset
        // variable falls back to "Production", and any other value, such as "Staging", also maps
        // to PRODUCTION.
        Environment = environment == "Development" ? RuntimeEnvironment.DEVELOPMENT : RuntimeEnvironment.PRODUCTION;
        IsInstalled = isInstalled;
        InstalledVersion = installedVersion;
        BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        BaseDataDirectory = Path.Join(BaseDirectory, "data");
        // For an installed app this resolves to the parent of the base folder, so a base of
        // /opt/app/current/ gives /opt/app. Otherwise both paths are the same folder.
        PermanentDirectory = IsInstalled ? Path.GetFullPath(Path.Join(BaseDirectory, @"..")) : BaseDirectory;
        PermanentDataDirectory = Path.Join(PermanentDirectory, "data");
        LogsDirectory = Path.Join(PermanentDataDirectory, "Logs");
        BaseReportsDirectory = Path.Join(BaseDirectory, "Reports");
        PermanentReportsDirectory = Path.Join(PermanentDataDirectory, "Reports");
        UpdatesDirectory = Path.Join(PermanentDataDirectory, "Updates");
        TempDirectory = Path.Join(PermanentDataDirectory, "Temp");

        EnsureDirectoriesExist();
    }

    /// <summary>
    /// Creates the permanent data folder and its Logs, Reports, Updates and Temp subfolders. The
    /// base-side data and Reports folders are not created here.
    /// </summary>
    private void EnsureDirectoriesExist()
    {
        if (!Directory.Exists(PermanentDataDirectory))
        {
            Directory.CreateDirectory(PermanentDataDirectory);
        }

        if (!Directory.Exists(LogsDirectory))
        {
            Directory.CreateDirectory(LogsDirectory);
        }

        if (!Directory.Exists(PermanentReportsDirectory))
        {
            Directory.CreateDirectory(PermanentReportsDirectory);
        }

        if (!Directory.Exists(UpdatesDirectory))
        {
            Directory.CreateDirectory(UpdatesDirectory);
        }

        if (!Directory.Exists(TempDirectory))
        {
            Directory.CreateDirectory(TempDirectory);
        }
    }
}
