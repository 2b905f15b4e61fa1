using System.Text.Json.Serialization;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Server.Configuration;
using Server.Hubs;
using Server.Infrastructure;
using Shared.Common.JsonConverters;
using Shared.Data.DbContexts;
using Shared.Interfaces;
using Shared.Services;
using Velopack;

// Must run first: Velopack handles its install and update hooks here and may end the process
// before the host starts.
VelopackApp.Build().Run();

var builder = WebApplication.CreateBuilder(args);
// The scan terminal's files (Server.Client) also when run from the build output, not only in Development.
builder.WebHost.UseStaticWebAssets();

// After this, only the Serilog provider added in ConfigureServices writes logs.
builder.Logging.ClearProviders();
ServiceConfiguration.ConfigureServices(builder.Services);

builder.Services.AddSignalR(options => options.EnableDetailedErrors = true)
    .AddJsonProtocol(options =>
    {
        // Entity graphs with back references serialize with $id/$ref instead of failing on cycles.
        // Clients must read them with the same setting.
        options.PayloadSerializerOptions.ReferenceHandler = ReferenceHandler.Preserve;
        options.PayloadSerializerOptions.IncludeFields = true;
        options.PayloadSerializerOptions.Converters.Add(new SemanticVersionJsonConverter());
    });

// Loggers created while the host is built (hosting lifetime) keep this console-only logger; the rest also write to the log file.
Log.Logger = CreateLogger(null);
var app = builder.Build();

var appHelperService = (AppHelperService)app.Services.GetRequiredService<IAppHelperService>();
// The daily rolling sink inserts the day into the name before the extension and starts a new file
// each day.
Log.Logger = CreateLogger(Path.Join(appHelperService.LogsDirectory, "server-.log"));

using (var scope = app.Services.CreateScope())
{
    var appSettings = scope.ServiceProvider.GetRequiredService<AppSettings>();
    var dbContext = scope.ServiceProvider.GetRequiredService<AppDbContext>();

    if (appSettings.Database.DatabaseProvider == DatabaseProvider.Sqlite)
    {
        // EnsureCreated builds the schema without migrations and leaves an existing database as it
        // is, so model changes reach only new SQLite files.
        dbContext.Database.EnsureCreated();
    }
    else
    {
        dbContext.Database.Migrate();
    }
}

app.UseBlazorFrameworkFiles("/scan-terminal");
app.UseStaticFiles();

app.MapHub<ApiHub>("/apiHub");
app.MapFallbackToFile("scan-terminal/{*path:nonfile}", "scan-terminal/index.html");
// A document page ends in its barcode (RM.T1000003), which looks like a file name: it is a page all the same.
app.MapFallbackToFile("scan-terminal/Documents/{*path}", "scan-terminal/index.html");

app.Run();

static Serilog.ILogger CreateLogger(string? logFile)
{
    var configuration = new LoggerConfiguration()
        .MinimumLevel.Information()
        .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Warning)
        .MinimumLevel.Override("Microsoft.Hosting.Lifetime", Serilog.Events.LogEventLevel.Information)
        .WriteTo.Console();

    if (logFile != null)
    {
        configuration.WriteTo.File(logFile, rollingInterval: RollingInterval.Day);
    }

    return configuration.CreateLogger();
}
