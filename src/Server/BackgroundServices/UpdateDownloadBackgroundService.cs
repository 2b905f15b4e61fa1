/*
 * Runs the update download right away and then every hour for the life of the host, logging a
 * failed run and trying again on the next cycle.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Server.Services;

namespace Server.BackgroundServices
{
    public class UpdateDownloadBackgroundService : BackgroundService
    {
        /// <summary>
        /// The hour counts from the end of one run to the start of the next, so runs never overlap.
        /// </summary>
        private static readonly TimeSpan Interval = TimeSpan.FromHours(1);

        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<UpdateDownloadBackgroundService> _logger;

        public UpdateDownloadBackgroundService(IServiceProvider serviceProvider, ILogger<UpdateDownloadBackgroundService> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                try
                {
                    // resolved on each run, so the settings are read again
                    await _serviceProvider.GetRequiredService<UpdateDownloaderService>().DownloadUpdatesAsync(stoppingToken);
                }
                catch (Exception ex) when (!stoppingToken.IsCancellationRequested)
                {
                    // Because of the filter, exceptions thrown after shutdown was requested are
                    // not logged and leave the loop; any other failure is logged and the loop goes
                    // on.
                    _logger.LogError(ex, "Downloading updates failed");
                }

                // On shutdown the delay throws OperationCanceledException, which ends
                // ExecuteAsync.
                await Task.Delay(Interval, stoppingToken);
            }
        }
    }
}
