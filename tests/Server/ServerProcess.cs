/*
 * Runs the built Server as a child process for tests that need a live one. The constructor copies
 * every file under the test's base directory into a fresh temp directory. StartAsync then launches
 * dotnet Server.dll there on a free loopback port and polls the SignalR negotiate endpoint until
 * it answers, the process exits, or 90 seconds pass. Stop disposes the hub connections
 * ConnectAsync opened and then kills the process tree; Dispose also deletes the temp directory.
 * ServerFixture ties one instance to an xUnit collection's lifetime.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Shared.Common.JsonConverters;

namespace Tests.Server
{
	// The real Server (`dotnet Server.dll --urls ...`) run from a temp copy of the build output, so that its data/ directory
	// (under its binaries) is a temp one.
	public sealed class ServerProcess : IDisposable
	{
		/// <summary>
		/// Collects stdout and stderr lines from both event handlers, which may run on different
		/// threads, so every access locks it; its text goes into the startup exceptions.
		/// </summary>
		private readonly StringBuilder _output = new StringBuilder();
		private readonly List<HubConnection> _connections = new List<HubConnection>();
		private Process? _process;

		public string Directory { get; } = System.IO.Directory.CreateTempSubdirectory("host-server-").FullName;

		public string DataDirectory => Path.Join(Directory, "data");

		public string Url { get; private set; } = "";

		public ServerProcess()
		{
			var source = AppContext.BaseDirectory;
			foreach (var file in System.IO.Directory.EnumerateFiles(source, "*", SearchOption.AllDirectories))
			{
				// Keeps each file's path relative to the base directory, creating its folders
				// first.
				var target = Path.Join(Directory, Path.GetRelativePath(source, file));
				System.IO.Directory.CreateDirectory(Path.GetDirectoryName(target)!);
				File.Copy(file, target);
			}
		}

		/// <summary>
		/// Binds port 0 on loopback so the OS assigns a free port, reads that port and releases the
		/// listener.
		/// </summary>
		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();

			return port;
		}

		public async Task StartAsync()
		{
			Url = $"http://127.0.0.1:{FreePort()}";
			var startInfo = new ProcessStartInfo("dotnet")
			{
				WorkingDirectory = Directory,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			startInfo.ArgumentList.Add(Path.Join(Directory, "Server.dll"));
			startInfo.ArgumentList.Add("--urls");
			startInfo.ArgumentList.Add(Url);

			_process = Process.Start(startInfo)!;
			// Handlers are attached before BeginOutputReadLine and BeginErrorReadLine start
			// reading, so every line reaches _output.
			_process.OutputDataReceived += (_, e) => { lock (_output) _output.AppendLine(e.Data); };
			_process.ErrorDataReceived += (_, e) => { lock (_output) _output.AppendLine(e.Data); };
			_process.BeginOutputReadLine();
			_process.BeginErrorReadLine();

			// Each probe times out after 5 seconds. Refused connections and timeouts are swallowed
			// and retried every 200 ms until the 90-second deadline, while an exited process fails
			// at once with its exit code and output.
			using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
			var deadline = DateTime.UtcNow.AddSeconds(90);
			while (true)
			{
				if (_process.HasExited)
				{
					throw new InvalidOperationException($"Server exited with {_process.ExitCode}:\n{Output}");
				}

				try
				{
					// A successful POST to the hub's negotiate endpoint is taken as the server
					// being ready.
					var response = await http.PostAsync($"{Url}/apiHub/negotiate?negotiateVersion=1", null);
					if (response.IsSuccessStatusCode)
					{
						return;
					}
				}
				catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
				{
				}

				if (DateTime.UtcNow > deadline)
				{
					throw new TimeoutException($"Server did not answer at {Url}:\n{Output}");
				}

				await Task.Delay(200);
			}
		}

		public string Output
		{
			get { lock (_output) return _output.ToString(); }
		}

		// A client connected to /apiHub as ApiClient connects (WebSockets, the same JSON options, the terminal's id in the query).
		public async Task<HubConnection> ConnectAsync(Guid? terminalId = null)
		{
			// Skips negotiation and uses WebSockets only, with reference-preserving JSON that
			// includes fields and a SemanticVersionJsonConverter. The terminal id goes in the
			// query and is empty when null.
			var connection = new HubConnectionBuilder()
				.WithUrl($"{Url}/apiHub?TerminalId={terminalId}", options =>
				{
					options.SkipNegotiation = true;
					options.Transports = HttpTransportType.WebSockets;
				})
				.AddJsonProtocol(options =>
				{
					options.PayloadSerializerOptions.ReferenceHandler = ReferenceHandler.Preserve;
					options.PayloadSerializerOptions.IncludeFields = true;
					options.PayloadSerializerOptions.Converters.Add(new SemanticVersionJsonConverter());
				})
				.Build();
			// Tracked before starting, so Stop disposes it even if StartAsync throws.
			_connections.Add(connection);
			await connection.StartAsync();

			return connection;
		}

		public void Stop()
		{
			// Gives each connection up to 5 seconds to dispose, then kills the process tree and
			// waits up to 10 seconds for exit. Once _process is cleared, further calls only clear
			// the empty connection list.
			foreach (var connection in _connections)
			{
				connection.DisposeAsync().AsTask().Wait(TimeSpan.FromSeconds(5));
			}
			_connections.Clear();

			if (_process == null)
			{
				return;
			}

			if (!_process.HasExited)
			{
				_process.Kill(entireProcessTree: true);
			}
			_process.WaitForExit(10000);
			_process.Dispose();
			_process = null;
		}

		public void Dispose()
		{
			Stop();
			System.IO.Directory.Delete(Directory, true);
		}
	}

	public sealed class ServerFixture : IAsyncLifetime
	{
		public ServerProcess Server { get; } = new ServerProcess();

		public Task InitializeAsync() => Server.StartAsync();

		public Task DisposeAsync()
		{
			Server.Dispose();

			return Task.CompletedTask;
		}
	}

	[CollectionDefinition("Server")]
	public class ServerCollection : ICollectionFixture<ServerFixture>
	{
	}

	public static class HubConnectionTestExtensions
	{
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

		// The first `method` callback this connection receives.
		public static Task<T> Next<T>(this HubConnection connection, string method)
		{
			// RunContinuationsAsynchronously keeps awaiting code off the SignalR callback. The
			// handler stays registered and TrySetResult ignores later calls. The returned task
			// fails with TimeoutException after 15 seconds.
			var received = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			connection.On<T>(method, value => received.TrySetResult(value));

			return received.Task.WaitAsync(Timeout);
		}
	}
}
