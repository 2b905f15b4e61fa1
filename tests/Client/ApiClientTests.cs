/*
 * Tests the client's connection lifecycle against the shared server from ServerFixture. Each test
 * starts its own TestClient without connecting, then drives ApiClient through connecting,
 * disconnecting, reconnecting or its background reconnection task. It checks IsConnected, the
 * counts of Connected and Disconnected raises, and whether a hub call works in each state.
 */
using Shared.Interfaces;
using Tests.Server;

namespace Tests.Client
{
	[Collection("Client")]
	public class ApiClientTests
	{
		private readonly ServerProcess _server;
		private readonly int _port;

		public ApiClientTests(ServerFixture fixture)
		{
			_server = fixture.Server;
			_port = new Uri(_server.Url).Port;
		}

		[Fact]
		public async Task Connects_disconnects_and_reconnects_raising_its_events()
		{
			await using var client = await TestClient.StartAsync(_port, connect: false);
			int connected = 0, disconnected = 0;
			// Interlocked keeps the counts exact if the client raises its events on another thread
			// than the test's.
			client.ApiClient.Connected += () => { Interlocked.Increment(ref connected); return Task.CompletedTask; };
			client.ApiClient.Disconnected += () => { Interlocked.Increment(ref disconnected); return Task.CompletedTask; };

			await client.ApiClient.ConnectAsync();
			Assert.True(client.ApiClient.IsConnected);
			Assert.Equal((1, 0), (connected, disconnected));
			Assert.NotEmpty(await client.Get<ILotTypeService>().GetAllAsync());

			await client.ApiClient.DisconnectAsync();
			Assert.False(client.ApiClient.IsConnected);
			// At least one Disconnected raise is required, not exactly one, so extra raises during
			// the disconnection still pass.
			Assert.True(disconnected >= 1);
			// Any exception type is accepted from a hub call made while disconnected.
			await Assert.ThrowsAnyAsync<Exception>(() => client.Get<ILotTypeService>().GetAllAsync());

			await client.ApiClient.ReconnectAsync();
			Assert.True(client.ApiClient.IsConnected);
			// Reconnecting raises Connected a second time, so the count goes from 1 to 2.
			Assert.Equal(2, connected);
			Assert.NotEmpty(await client.Get<ILotTypeService>().GetAllAsync());
		}

		[Fact]
		public async Task StartReconnectionTask_connects_again_after_an_earlier_reconnection_has_finished()
		{
			await using var client = await TestClient.StartAsync(_port, connect: false);
			// StartReconnectionTask returns at once, so the connection is polled for through
			// Eventually for up to 10 s.
			client.ApiClient.StartReconnectionTask();
			await Eventually.True(() => client.ApiClient.IsConnected, "the first reconnection");

			await client.ApiClient.DisconnectAsync();
			// This is a second call after the first reconnection has finished, and it must still
			// start a new one.
			client.ApiClient.StartReconnectionTask();
			await Eventually.True(() => client.ApiClient.IsConnected, "the second reconnection");
		}

		[Fact]
		public async Task TryConnectAsync_is_false_when_no_server_answers()
		{
			// FreePort gives a port with no server listening, so every connection attempt fails.
			await using var client = await TestClient.StartAsync(ServerProcess.FreePort(), connect: false);
			var connected = 0;
			client.ApiClient.Connected += () => { connected++; return Task.CompletedTask; };

			// A failed attempt must come back as false rather than an exception, and it must not
			// raise Connected.
			Assert.False(await client.ApiClient.TryConnectAsync());
			Assert.False(client.ApiClient.IsConnected);
			Assert.Equal(0, connected);
		}
	}
}
