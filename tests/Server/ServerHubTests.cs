using System.Net;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using NuGet.Versioning;
using Shared.Data.Entities;
using Shared.Services;
using Shared.Util;

namespace Tests.Server
{
	/// <summary>
	/// Every class in the "Server" collection shares one ServerFixture, and xUnit runs them one at
	/// a time, so these tests see each other's rows in the one database.
	/// </summary>
	[Collection("Server")]
	public class ServerHubTests
	{
		private readonly ServerProcess _server;

		/// <summary>
		/// xUnit passes in the collection's fixture; its server is already started and stays up for
		/// every test here.
		/// </summary>
		public ServerHubTests(ServerFixture fixture)
		{
			_server = fixture.Server;
		}

		[Fact]
		public async Task A_connected_terminal_is_listed_and_announced_to_the_other_clients()
		{
			var admin = await _server.ConnectAsync();
			var terminalType = (await admin.InvokeAsync<List<TerminalType>>("TerminalType_GetAllAsync", null, false)).First();
			// A fresh code on each run keeps this test clear of rows that other tests added to the
			// shared database.
			var terminal = await admin.InvokeAsync<Terminal>("Terminal_AddAsync", new Terminal { Code = "T-" + Guid.NewGuid().ToString("N")[..6], Name = "Cais", Active = true, TerminalTypeId = terminalType.Id });

			// Both handlers are registered before the terminal connects, so neither announcement
			// can arrive before something listens for it.
			var connected = admin.Next<Terminal>("Terminal_Connected");
			var disconnected = admin.Next<Terminal>("Terminal_Disconnected");
			var scanner = await _server.ConnectAsync(terminal.Id);

			Assert.Equal(terminal.Id, (await connected).Id);
			Assert.Contains(terminal.Id!.Value, await admin.InvokeAsync<List<Guid>>("Hub_GetConnectedTerminalIdsAsync"));

			// Stopping the terminal's connection is what makes the server announce the disconnect.
			await scanner.StopAsync();

			Assert.Equal(terminal.Id, (await disconnected).Id);
			Assert.DoesNotContain(terminal.Id.Value, await admin.InvokeAsync<List<Guid>>("Hub_GetConnectedTerminalIdsAsync"));
		}

		[Fact]
		public async Task Changes_made_through_the_hub_reach_the_other_clients()
		{
			var editor = await _server.ConnectAsync();
			var viewer = await _server.ConnectAsync();
			// These subscribe before any edit, because Next only sees callbacks that arrive after
			// it registers.
			var customerCreated = viewer.Next<Customer>("Customer_Created");
			var customerUpdated = viewer.Next<Customer>("Customer_Updated");
			var customerDeleted = viewer.Next<Customer>("Customer_Deleted");

			var customer = await editor.InvokeAsync<Customer>("Customer_AddAsync", new Customer { Code = "C-" + Guid.NewGuid().ToString("N")[..6], Name = "Cliente", Active = true });
			Assert.NotNull(customer.Id);
			Assert.Equal(customer.Id, (await customerCreated).Id);

			customer.Name = "Cliente Novo";
			await editor.InvokeAsync<Customer>("Customer_UpdateAsync", customer);
			var updated = await customerUpdated;
			Assert.Equal((customer.Id, "Cliente Novo"), (updated.Id, updated.Name));

			// If the refused delete were announced, customerDeleted would complete with it and the
			// Id check below would fail.
			Assert.False(await editor.InvokeAsync<bool>("Customer_DeleteAsync", new Customer { Name = "Nunca gravado" })); // announced to nobody
			Assert.True(await editor.InvokeAsync<bool>("Customer_DeleteAsync", customer));
			Assert.Equal(customer.Id, (await customerDeleted).Id);
		}

		[Fact]
		public async Task Logs_in_with_password_or_pin_code_only_when_they_match()
		{
			var hub = await _server.ConnectAsync();
			var username = "user-" + Guid.NewGuid().ToString("N")[..8];
			// This gives six digits from 100000 to 999998, picked at random so it is unlikely to
			// match another user's pin. The wrong pin below has three digits, so it can never
			// match one made here.
			var pinCode = Random.Shared.Next(100000, 999999).ToString();
			var user = await hub.InvokeAsync<User>("User_AddAsync", new User { Username = username, Name = "Ana", PinCode = pinCode, PasswordHash = PasswordUtil.HashPassword("segredo") });

			var login = await hub.InvokeAsync<(User, string)?>("Auth_Login", username, "segredo");
			Assert.Equal(user.Id, login!.Value.Item1.Id);
			Assert.False(string.IsNullOrEmpty(login.Value.Item2));
			Assert.Null(await hub.InvokeAsync<(User, string)?>("Auth_Login", username, "errado"));

			var pinLogin = await hub.InvokeAsync<(User, string)?>("Auth_LoginWithPinCode", pinCode);
			Assert.Equal(user.Id, pinLogin!.Value.Item1.Id);
			Assert.Null(await hub.InvokeAsync<(User, string)?>("Auth_LoginWithPinCode", "000"));
		}

		[Fact]
		public async Task A_refused_save_reaches_the_client_with_its_reason()
		{
			var hub = await _server.ConnectAsync();
			// Single throws unless exactly one document type has the code "GR".
			var exit = (await hub.InvokeAsync<List<DocumentType>>("DocumentType_GetAllAsync", null, false)).Single(t => t.Code == "GR");

			// The document has no customer. SignalR passes a HubException's message to the client,
			// but hides other exceptions' messages unless detailed errors are on.
			var refusal = await Assert.ThrowsAsync<HubException>(() => hub.InvokeAsync<Document>("Document_SaveDocumentAsync", new Document { DocumentType = exit, Series = new Series(), DocumentStatus = new DocumentStatus() }));
			Assert.Contains("Documento inválido: Cliente inválido ou vazio", refusal.Message);
		}

		[Fact]
		public async Task Reports_the_running_version_and_no_update_while_none_is_downloaded()
		{
			var hub = await _server.ConnectAsync();
			var version = typeof(AppHelperService).Assembly.GetName().Version!;

			Assert.Equal(new SemanticVersion(version.Major, version.Minor, version.Build), await hub.InvokeAsync<SemanticVersion>("Release_GetServerVersionAsync"));
			Assert.Null(await hub.InvokeAsync<SemanticVersion?>("Release_CheckForServerUpdatesAsync"));
		}

		[Fact]
		public async Task Report_files_are_added_written_read_and_deleted_in_the_reports_directory()
		{
			var hub = await _server.ConnectAsync();
			var viewer = await _server.ConnectAsync();
			var created = viewer.Next<ReportFile>("ReportFile_Created");
			var name = "Guia-" + Guid.NewGuid().ToString("N")[..6];
			// This is where the service puts a report: Reports/<ReportTypeId>/<Name>.frx under the
			// server's data directory.
			var path = Path.Join(_server.DataDirectory, "Reports", "documents", name + ".frx");

			var added = await hub.InvokeAsync<ReportFile>("ReportFile_AddAsync", new ReportFile { ReportTypeId = "documents", Name = name });
			Assert.True(File.Exists(path));
			Assert.Equal(added.Id, (await created).Id);
			Assert.Contains(added.Id, (await hub.InvokeAsync<List<ReportFile>>("ReportFile_GetAllAsync", false)).Select(r => r.Id));

			added.Content = new byte[] { 1, 2, 3 };
			await hub.InvokeAsync<ReportFile>("ReportFile_UpdateAsync", added);
			Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
			// Content comes back only when the second argument is true.
			Assert.Equal(new byte[] { 1, 2, 3 }, (await hub.InvokeAsync<ReportFile?>("ReportFile_FindByIdAsync", added.Id, true))!.Content);

			Assert.True(await hub.InvokeAsync<bool>("ReportFile_DeleteAsync", added));
			Assert.False(File.Exists(path));
		}

		[Fact]
		public async Task A_link_to_a_document_page_gets_the_scan_terminal_while_a_missing_file_stays_missing()
		{
			using var http = new HttpClient();

			// The last segment has a dot like a file name, yet it must still get the page;
			// appsettings.json below must not fall back to it.
			var page = await http.GetAsync($"{_server.Url}/scan-terminal/Documents/RM/RM.T1000003");
			Assert.Equal(HttpStatusCode.OK, page.StatusCode);
			Assert.Contains("<base href=\"/scan-terminal/\" />", await page.Content.ReadAsStringAsync());
			Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync($"{_server.Url}/scan-terminal/appsettings.json")).StatusCode);
		}
	}

	[Collection("Server")]
	public class ServerStartTests
	{
		[Fact]
		public async Task First_start_creates_settings_and_seeded_database_and_a_restart_keeps_them()
		{
			// This test uses its own copy of the build output, so its first start sees no data
			// directory.
			using var server = new ServerProcess();
			await server.StartAsync();

			var settingsFile = Path.Join(server.DataDirectory, "settings.json");
			Assert.Contains("\"Sqlite\"", File.ReadAllText(settingsFile));
			Assert.True(File.Exists(Path.Join(server.DataDirectory, "server.db")));
			var hub = await server.ConnectAsync();
			var codes = (await hub.InvokeAsync<List<DocumentType>>("DocumentType_GetAllAsync", null, false)).Select(t => t.Code).ToList();
			// Subset checks that RM, GT and MS are among the seeded codes; other codes may be
			// there too.
			Assert.Subset(codes.ToHashSet(), new HashSet<string?> { "RM", "GT", "MS" });
			Assert.Equal(["L", "M", "S", "XL"], (await hub.InvokeAsync<List<EggSize>>("EggSize_GetAllAsync", null, false)).Select(e => e.Name).Order());
			var customer = await hub.InvokeAsync<Customer>("Customer_AddAsync", new Customer { Code = "C1", Name = "Cliente" });
			// This is read after the first start so the restart can be shown not to rewrite the
			// file.
			var settingsWritten = File.GetLastWriteTimeUtc(settingsFile);

			server.Stop();
			// The restart gets a new port but the same directory, so it reads the data written
			// above.
			await server.StartAsync();

			hub = await server.ConnectAsync();
			Assert.Equal("Cliente", (await hub.InvokeAsync<Customer?>("Customer_FindByIdAsync", customer.Id, null))?.Name);
			// The count is the same after the restart, so the seed rows are not inserted a second
			// time.
			Assert.Equal(codes.Count, (await hub.InvokeAsync<List<DocumentType>>("DocumentType_GetAllAsync", null, false)).Count);
			Assert.Equal(settingsWritten, File.GetLastWriteTimeUtc(settingsFile));
		}

		[Fact]
		public async Task Downloads_the_newest_release_from_the_update_source_and_offers_it()
		{
			// Its four bytes match the Size of 4 that every asset in the feed declares; the
			// downloaded file is compared to it byte for byte.
			var package = new byte[] { 80, 75, 5, 6 };
			// The newest asset is a delta. The test expects the newest full package, 9.1.2, to be
			// offered and the older full one never to be fetched.
			var feed = """
				{"Assets":[
				{"PackageId":"Server","Version":"9.0.1","Type":"Full","FileName":"Server-9.0.1-full.nupkg","SHA1":"","SHA256":"","Size":4},
				{"PackageId":"Server","Version":"9.1.2","Type":"Full","FileName":"Server-9.1.2-full.nupkg","SHA1":"","SHA256":"","Size":4},
				{"PackageId":"Server","Version":"9.2.0","Type":"Delta","FileName":"Server-9.2.0-delta.nupkg","SHA1":"","SHA256":"","Size":4}]}
				""";
			using var source = new HttpListener();
			var sourceUrl = $"http://127.0.0.1:{ServerProcess.FreePort()}/";
			source.Prefixes.Add(sourceUrl);
			source.Start();
			var requested = new List<string>();
			// This serves the feed for any path starting with /Server/releases. and serves only
			// the 9.1.2 package; every other path gets 404.
			_ = Task.Run(async () =>
			{
				while (source.IsListening)
				{
					var context = await source.GetContextAsync();
					var path = context.Request.Url!.AbsolutePath;
					// The lock is needed because the test thread reads the list below while this
					// loop may still be adding to it.
					lock (requested) requested.Add(path);
					var body = path.StartsWith("/Server/releases.") ? System.Text.Encoding.UTF8.GetBytes(feed)
						: path == "/Server/Server-9.1.2-full.nupkg" ? package : null;
					context.Response.StatusCode = body == null ? 404 : 200;
					if (body != null) await context.Response.OutputStream.WriteAsync(body);
					context.Response.Close();
				}
			});

			using var server = new ServerProcess();
			Directory.CreateDirectory(server.DataDirectory);
			// The file is written before the first start so that start already reads UpdateUrl.
			// The $$ keeps the JSON braces literal and interpolates {{sourceUrl}}.
			File.WriteAllText(Path.Join(server.DataDirectory, "settings.json"), $$"""{ "UpdateUrl": "{{sourceUrl}}" }""");
			await server.StartAsync();
			var hub = await server.ConnectAsync();

			SemanticVersion? offered = null;
			// The offer only appears once the download is done, so this polls up to 100 times, 200
			// ms apart: about 20 seconds plus call time.
			for (var i = 0; i < 100 && offered == null; i++)
			{
				offered = await hub.InvokeAsync<SemanticVersion?>("Release_CheckForServerUpdatesAsync");
				if (offered == null) await Task.Delay(200);
			}

			Assert.Equal(new SemanticVersion(9, 1, 2), offered);
			Assert.Equal(package, File.ReadAllBytes(Path.Join(server.DataDirectory, "Updates", "Server", "Server-9.1.2-full.nupkg")));
			lock (requested) Assert.DoesNotContain("/Server/Server-9.0.1-full.nupkg", requested);
		}
	}
}
