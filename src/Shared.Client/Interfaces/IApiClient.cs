/*
 * Contract for the server connection that the client services share: Hub carries the server calls,
 * and Connected and Disconnected take async handlers that return Task.
 */
using Shared.Interfaces;

namespace Shared.Client.Interfaces
{
    public interface IApiClient
    {
        string Domain { get; }

        string Token { get; set; }

        int Port { get; }

        Guid? TerminalId { get; }

        event Func<Task> Connected;

        event Func<Task> Disconnected;

        IApiHub Hub { get; }

        bool IsConnected { get; }

        Task InitAsync(string domain, int port, Guid? terminalId);

        Task ConnectAsync();

        Task DisconnectAsync();

        Task ReconnectAsync();

        Task<bool> TryConnectAsync();

        void StartReconnectionTask();
    }
}
