/*
 * Registers the scan terminal's client services as singletons: MudBlazor, the event store, the API
 * client and hub client, two helper classes, and every public concrete class in the namespace of
 * DocumentService, found by reflection.
 */
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Server.Client.Hubs;
using Server.Client.Lib;
using Server.Client.Services;
using Shared.Client.Interfaces;
using Shared.Client.Network;
using Shared.Client.Services;
using Shared.Events.Interfaces;
using Shared.Events.Services;
using Shared.Interfaces;

namespace Server.Client
{
    public static class ServiceRegistration
    {
        public static IServiceCollection AddScanTerminalServices(this IServiceCollection services)
        {
            services.AddMudServices();
            services.AddSingleton<IEntityEventStore, EntityEventStore>();
            services.AddSingleton<IApiClient, ApiClient>();
            services.AddSingleton<IApiHubClient, ApiHubClient>();

            // Every client service (Shared.Client.Services) under the service interfaces it implements, the others as themselves.
            var clientServiceTypes = typeof(DocumentService).Assembly.GetTypes()
                .Where(t => t.Namespace == typeof(DocumentService).Namespace && t.IsClass && !t.IsAbstract && t.IsPublic);
            foreach (var type in clientServiceTypes)
            {
                // Only interfaces from Shared.Interfaces or Reporting.Interfaces count. A class
                // with several of them gets one registration per interface, and each registration
                // builds its own instance.
                var serviceInterfaces = type.GetInterfaces().Where(i => i.Namespace is "Shared.Interfaces" or "Reporting.Interfaces").ToList();
                // A class with none of those interfaces is registered under its own type so it can
                // still be injected directly.
                if (serviceInterfaces.Count == 0)
                    services.AddSingleton(type);
                foreach (var serviceInterface in serviceInterfaces)
                    services.AddSingleton(serviceInterface, type);
            }

            services.AddSingleton<LayoutService>();
            services.AddSingleton<GS1Encoder>();
            return services;
        }
    }
}
