/*
 * Renders the scan terminal's Home, Transport and Documents pages with bUnit against the shared
 * server and checks them against documents saved through ScanTerminalData. Each test seeds its own
 * data and saves documents of chosen types and statuses. It then starts the app with the seeded
 * terminal and compares what the pages count, list or do with what was saved.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Server.Client.Components;
using Server.Client.Layout;
using Server.Client.Pages;
using Shared.Interfaces;
using Tests.Client;
using Tests.Server;
using static Tests.ScanTerminal.ScanTerminalApp;

namespace Tests.ScanTerminal
{
	// The scan terminal's pages, against the real Server.
	[Collection("Client")]
	public class ScanTerminalPagesTests
	{
		private readonly ServerProcess _server;

		public ScanTerminalPagesTests(ServerFixture fixture)
		{
			_server = fixture.Server;
		}

		private int Port => new Uri(_server.Url).Port;

		/// <summary>
		/// Waits until exactly four operation cards are rendered and maps each card's Name to its
		/// Count; ToDictionary throws if two cards share a name.
		/// </summary>
		private static Dictionary<string, int> OperationCounts(IRenderedComponent<MainLayout> layout)
		{
			layout.WaitForAssertion(() => Assert.Equal(4, layout.FindComponents<OperationCardComponent>().Count), Wait);
			return layout.FindComponents<OperationCardComponent>().ToDictionary(card => card.Instance.Name, card => card.Instance.Count);
		}

		[Fact]
		public async Task Home_counts_the_transports_in_transit_and_the_open_receipts_guides_and_moves()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);
			// Counts are compared before and after rather than checked outright, since other tests
			// save documents to the same server.
			var before = OperationCounts(app.Render<Home>());

			// Saves one "GT" in_transit, two "GT" open, one "RM" open, one "RM" finished and one
			// "MS" open. The in_transit guide adds 1 to "Recebimento de Transporte", the two open
			// guides add 2 to "Guia de Transporte", and the open "RM" and "MS" add 1 each. The
			// finished "RM" must add nothing.
			await data.SaveDocumentAsync(client, "GT", "in_transit", data.WarehouseA, data.OtherSiteWarehouse);
			await data.SaveDocumentAsync(client, "GT", "open", data.WarehouseA, data.OtherSiteWarehouse);
			await data.SaveDocumentAsync(client, "GT", "open", data.WarehouseA, data.OtherSiteWarehouse);
			await data.SaveDocumentAsync(client, "RM", "open", null, data.WarehouseA);
			await data.SaveDocumentAsync(client, "RM", "finished", null, data.WarehouseA);
			await data.SaveDocumentAsync(client, "MS", "open", data.WarehouseA, data.WarehouseB);

			var after = OperationCounts(app.Render<Home>());
			Assert.Equal(before["Recebimento de Transporte"] + 1, after["Recebimento de Transporte"]);
			Assert.Equal(before["Guia de Transporte"] + 2, after["Guia de Transporte"]);
			Assert.Equal(before["Recepção de Mercadoria"] + 1, after["Recepção de Mercadoria"]);
			Assert.Equal(before["Movimento Interno"] + 1, after["Movimento Interno"]);
		}

		[Fact]
		public async Task Transport_reading_a_guide_finishes_the_transport_and_refuses_unknown_and_finished_ones()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			var inTransit = await data.SaveDocumentAsync(client, "GT", "in_transit", data.WarehouseA, data.OtherSiteWarehouse);
			var finished = await data.SaveDocumentAsync(client, "GT", "finished", data.WarehouseA, data.OtherSiteWarehouse);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);

			var layout = app.Render<Transport>();
			// The barcode link is clicked once it renders; the reading prompt must then show.
			layout.WaitForAssertion(() => layout.FindAll("a").First(a => a.QuerySelector(".fa-barcode") != null).Click(), Wait);
			layout.WaitForAssertion(() => Assert.Contains("Leia o codigo de barras", layout.Markup));

			// Three scans in order: an unknown barcode, the finished guide's and the in-transit
			// guide's, each answered with its own message.
			await Scan(layout, "GT-unknown-" + data.Tag);
			layout.WaitForAssertion(() => Assert.Contains("Documento não encontrado", layout.Markup), Wait);
			await Scan(layout, finished.Barcode!);
			layout.WaitForAssertion(() => Assert.Contains("Transporte já concluído", layout.Markup), Wait);
			await Scan(layout, inTransit.Barcode!);
			layout.WaitForAssertion(() => Assert.Contains("Documento lido, transporte concluido", layout.Markup), Wait);

			// The in-transit guide must now be finished on the server, and the prompt must have
			// closed.
			var read = await client.Get<IDocumentService>().FindByIdAsync(inTransit.Id!.Value, ["DocumentStatus"]);
			Assert.Equal("finished", read!.DocumentStatus!.Code);
			layout.WaitForAssertion(() => Assert.DoesNotContain("Leia o codigo de barras", layout.Markup), Wait);
		}

		[Fact]
		public async Task Documents_lists_the_open_documents_of_its_type_and_starts_new_ones()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			var open = await data.SaveDocumentAsync(client, "RM", "open", null, data.WarehouseA);
			var finished = await data.SaveDocumentAsync(client, "RM", "finished", null, data.WarehouseA);
			var guide = await data.SaveDocumentAsync(client, "GT", "open", data.WarehouseA, data.OtherSiteWarehouse);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);
			var navigation = app.Get<NavigationManager>();

			var layout = app.Render<Documents>(("DocType", "RM"));
			// Waits for the open "RM" card. The finished receipt and the open "GT" guide must not
			// be listed, the supplier's name must show, and a link must lead to Documents/RM/ plus
			// the open document's barcode.
			layout.WaitForAssertion(() => Assert.Contains(layout.FindComponents<DocumentCardComponent>(), card => card.Instance.Document.Id == open.Id), Wait);
			var cards = layout.FindComponents<DocumentCardComponent>();
			Assert.DoesNotContain(cards, card => card.Instance.Document.Id == finished.Id || card.Instance.Document.Id == guide.Id);
			Assert.Contains(data.Supplier.Name!, layout.Markup);
			Assert.NotEmpty(layout.FindAll($"a[href='Documents/RM/{open.Barcode}']"));

			// Choosing "Requisição a Fornecedor" in the menu must go to a new "RM" with
			// fromRF=true; on the "GT" page the floating button goes to a new "GT" with no query.
			layout.WaitForAssertion(() => layout.Find(".mud-menu button").Click(), Wait);
			layout.WaitForAssertion(() => layout.FindAll(".mud-menu-item").First(item => item.TextContent.Contains("Requisição a Fornecedor")).Click());
			layout.WaitForAssertion(() => Assert.EndsWith("/scan-terminal/Documents/RM/new?fromRF=true", navigation.Uri), Wait);

			var guides = app.Render<Documents>(("DocType", "GT"));
			guides.WaitForAssertion(() => Assert.Contains(guides.FindComponents<DocumentCardComponent>(), card => card.Instance.Document.Id == guide.Id), Wait);
			guides.WaitForAssertion(() => guides.Find(".mud-fab").Click(), Wait);
			guides.WaitForAssertion(() => Assert.EndsWith("/scan-terminal/Documents/GT/new", navigation.Uri), Wait);
		}
	}
}
