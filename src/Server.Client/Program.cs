using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.JSInterop;
using Server.Client;
using Server.Client.Layout;
using Shared.Client.Interfaces;
using Shared.DI.Infrastructure;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

builder.Services.AddScanTerminalServices();

var host = builder.Build();
// Set before the client is initialised, so code that resolves services through ServiceLocator
// already works during InitAsync and the first connection attempt.
ServiceLocator.ServiceProvider = host.Services;

// The hub is on the host and port that served the page; the terminal chosen on this browser is kept in its localStorage.
var baseUri = new Uri(builder.HostEnvironment.BaseAddress);
var terminalIdText = await host.Services.GetRequiredService<IJSRuntime>().InvokeAsync<string?>("localStorage.getItem", MainLayout.TerminalIdKey);
var apiClient = host.Services.GetRequiredService<IApiClient>();
// A missing or unparsable stored id gives null. If the first connection fails, retries run in the
// background while the app still starts.
await apiClient.InitAsync(baseUri.Host, baseUri.Port, Guid.TryParse(terminalIdText, out var terminalId) ? terminalId : null);
if (!await apiClient.TryConnectAsync())
{
    apiClient.StartReconnectionTask();
}

await host.RunAsync();
