/*
 * Manages one SignalR hub connection to the server's apiHub endpoint over WebSockets. InitAsync
 * must run first: it records the target, builds the connection with its JSON settings and a
 * fixed-delay automatic reconnect, creates the typed proxy in Hub and wires the client handlers;
 * the connect and disconnect methods throw until it has. State changes, from explicit calls and
 * from the library's own reconnect cycle, are forwarded to subscribers through Connected and
 * Disconnected. StartReconnectionTask adds a background loop that retries starting the connection
 * every ten seconds.
 */
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Interfaces;
using Shared.Client.Proxies;
using Shared.Common.JsonConverters;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Shared.Client.Network;

public class ApiClient : IApiClient
{
    public string Domain { get; private set; } = string.Empty;

    /// <summary>
    /// Read by the access token provider each time the connection starts, so a new value applies to
    /// the next connect or reconnect.
    /// </summary>
    public string Token { get; set; }

    public int Port { get; private set; }

    public Guid? TerminalId { get; private set; }

    private CancellationTokenSource _cts = new CancellationTokenSource();
    private readonly object _lock = new object();

    /// <summary>
    /// Set while a background reconnect loop runs, so StartReconnectionTask does not start a second
    /// one.
    /// </summary>
    bool _isReconnecting = false;

    private HubConnection _connection;

    public event Func<Task> Connected;
    public event Func<Task> Disconnected;

    public IApiHub Hub { get; private set; }

    public async Task InitAsync(string domain, int port, Guid? terminalId)
    {
        Domain = domain;
        Port = port;
        TerminalId = terminalId;

        // API hub endpoint
        var uriBuilder = new UriBuilder("http", domain, port, "apiHub");
        // The endpoint is http on the given host and port with path apiHub and a TerminalId query
        // value that is empty when terminalId is null.
        var query = HttpUtility.ParseQueryString(uriBuilder.Query);
        query["TerminalId"] = terminalId?.ToString() ?? "";
        uriBuilder.Query = query.ToString();
        var endpoint = uriBuilder.ToString();

        _connection = new HubConnectionBuilder()
                .WithUrl(endpoint, options =>
                {
                    // Skipping negotiation is only allowed when WebSockets is the sole transport,
                    // which is why the transport is fixed on the next line.
                    options.SkipNegotiation = true;
                    options.Transports = HttpTransportType.WebSockets;
                    options.TransportMaxBufferSize = 0;
                    options.ApplicationMaxBufferSize = 0;

                    options.AccessTokenProvider = () =>
                    {
                        return Task.FromResult<string>(Token);
                    };
                })
                .AddJsonProtocol(options =>
                {
                    // Preserve writes and resolves object references so shared or cyclic object
                    // graphs survive, and IncludeFields serializes public fields as well as
                    // properties.
                    options.PayloadSerializerOptions.ReferenceHandler = ReferenceHandler.Preserve;
                    options.PayloadSerializerOptions.IncludeFields = true;
                    options.PayloadSerializerOptions.Converters.Add(new SemanticVersionJsonConverter());
                })
                .WithAutomaticReconnect(new RetryPolicy())
                .Build();

        _connection.Closed += async (error) =>
        {
            // A close without error is DisconnectAsync's own stop, which raises Disconnected itself
            if (error != null)
                await RaiseDisconnectedAsync();
            await Task.CompletedTask;
        };

        _connection.Reconnecting += async error =>
        {
            await RaiseDisconnectedAsync();
        };

        _connection.Reconnected += async connectionId =>
        {
            await RaiseConnectedAsync();
        };

        Hub = _connection.ServerProxy<IApiHub>();

        // API hub client
        var apiHubClient = ServiceLocator.GetRequiredService<IApiHubClient>();
        _connection.ClientRegistration<IApiHubClient>(apiHubClient);

        // Remove drops any handler already registered under each print method's name, including
        // one added by ClientRegistration, so only the explicit five-argument handler stays.
        _connection.Remove(nameof(ITerminalApiHubClient.Terminal_PrintLabelsAsync));
        _connection.On<Guid, string, string, int, bool>(nameof(ITerminalApiHubClient.Terminal_PrintLabelsAsync), apiHubClient.Terminal_PrintLabelsAsync);
        _connection.Remove(nameof(ITerminalApiHubClient.Terminal_PrintDocumentAsync));
        _connection.On<Guid, string, string, int, bool>(nameof(ITerminalApiHubClient.Terminal_PrintDocumentAsync), apiHubClient.Terminal_PrintDocumentAsync);

        await Task.CompletedTask;
    }

    protected virtual async Task RaiseConnectedAsync()
    {
        // The invocation list is walked so every subscriber's task is awaited; invoking the
        // multicast delegate directly would return only the last subscriber's task.
        Func<Task>? handler = Connected;
        if (handler is null) return;
        await Task.WhenAll(handler.GetInvocationList().Select(d => ((Func<Task>)d)()));
    }

    protected virtual async Task RaiseDisconnectedAsync()
    {
        Func<Task>? handler = Disconnected;
        if (handler is null) return;
        await Task.WhenAll(handler.GetInvocationList().Select(d => ((Func<Task>)d)()));
    }

    public bool IsConnected => _connection?.State == HubConnectionState.Connected;

    public async Task ConnectAsync()
    {
        if (_connection == null)
            throw new InvalidOperationException("Not initialized");

        await _connection.StartAsync();
        await RaiseConnectedAsync();
    }

    public async Task DisconnectAsync()
    {
        if (_connection == null)
            throw new InvalidOperationException("Not initialized");

        await _connection.StopAsync();
        await RaiseDisconnectedAsync();
    }

    public async Task ReconnectAsync()
    {
        await DisconnectAsync();
        await ConnectAsync();
    }

    public async Task<bool> TryConnectAsync()
    {
        if (_connection == null)
            throw new InvalidOperationException("Not initialized");

        try
        {
            // A failure to start the connection becomes false instead of an exception.
            await ConnectAsync();
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public void StartReconnectionTask()
    {
        if (_isReconnecting) return;

        lock (_lock)
        {
            _cts.Dispose();
            _cts = new CancellationTokenSource();
            _isReconnecting = true;
            // The loop is started without being awaited, so this method returns at once.
            ReconnectInBackground(_cts.Token);
        }
    }

    private async Task ReconnectInBackground(CancellationToken cancellationToken)
    {
        // Each pass makes one connect attempt and, after a failure, waits ten seconds before the
        // next.
        while (!cancellationToken.IsCancellationRequested && !IsConnected)
        {
            if (await TryConnectAsync())
            {
                break;
            }

            await Task.Delay(10000, cancellationToken);
        }

        _isReconnecting = false;
    }
}

class RetryPolicy : IRetryPolicy
{
    /// <summary>
    /// Returning a fixed ten seconds and never null means the automatic reconnect keeps retrying
    /// with no limit on attempts.
    /// </summary>
    public TimeSpan? NextRetryDelay(RetryContext retryContext)
    {
        return TimeSpan.FromSeconds(10);
    }
}
