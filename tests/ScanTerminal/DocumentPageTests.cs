/*
 * Drives the scan terminal's DocumentPage in bUnit against a Server process shared through
 * ServerFixture. Each test makes its own data with ScanTerminalData, then starts ScanTerminalApp
 * as that data's terminal and renders the page inside MainLayout. It then plays the user's dialog
 * choices, scans and button clicks, and reads back through a separate TestClient what the Server
 * stored. Print checks use a second TestClient connected as the printer terminal and inspect its
 * Prints. The last test calls a protected DocumentLineComponent method through a subclass, without
 * rendering anything.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Reporting.Interfaces;
using Server.Client.Components;
using Server.Client.Dialogs;
using Server.Client.Layout;
using Server.Client.Pages;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Interfaces;
using Tests.Client;
using Tests.Server;
using static Tests.ScanTerminal.ScanTerminalApp;

namespace Tests.ScanTerminal
{
	// DocumentPage: a document made or worked on at the scan terminal, against the real Server.
	[Collection("Client")]
	public class DocumentPageTests
	{
		/// <summary>
		/// One Server serves every test, so lookups narrow results to this test's series or tag.
		/// </summary>
		private readonly ServerProcess _server;

		public DocumentPageTests(ServerFixture fixture)
		{
			_server = fixture.Server;
		}

		/// <summary>
		/// The same port is handed to each TestClient and to the app, so all of them reach this
		/// Server.
		/// </summary>
		private int Port => new Uri(_server.Url).Port;

		// The header dialog: the warehouse the goods go to, confirmed.
		private static async Task ConfirmDestinationAsync(IRenderedComponent<MainLayout> layout, Location destination)
		{
			var header = layout.WaitForComponent<DocumentHeaderDialog>(Wait);
			Location? warehouse = null;
			// Single fails until the options have loaded, so WaitForAssertion retries it. The
			// flattened groups yield the dialog's own Location instance, and that instance is the
			// one passed to the select.
			layout.WaitForAssertion(() => warehouse = header.Instance.DestinationLocations.Values.SelectMany(l => l).Single(l => l.Id == destination.Id), Wait);
			await ChooseAsync(layout.FindComponent<MudSelect<Location>>(), warehouse);
			ClickButton(layout, "Confirmar");
			// The dialog disappearing is the sign that the header was accepted.
			layout.WaitForAssertion(() => Assert.Empty(layout.FindComponents<DocumentHeaderDialog>()), Wait);
		}

		[Fact]
		public async Task A_receipt_is_made_from_the_supplier_header_gs1_and_supplier_reference_scans_then_saved_finished_and_its_labels_printed_in_the_terminals_copies()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			// Labels are meant for the Zebra printer of this added printer terminal.
			var printer = await data.AddPrinterTerminalAsync(client);
			data.Terminal.LabelPrinterTerminalId = printer.Id;
			data.Terminal.LabelPrinter = "Zebra";
			data.Terminal.LabelNumCopies = 2;
			// The report name carries the test's tag, which keeps it apart from reports made by
			// other tests on the same Server.
			data.Terminal.LabelReport = (await client.Get<IReportFileService>().AddAsync(new ReportFile { ReportTypeId = ReportType.PalletLabels, Name = "Etiqueta" + data.Tag })).Id;
			// The terminal's print settings are saved before the app starts as this terminal.
			await client.Get<ITerminalService>().UpdateAsync(data.Terminal);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);
			// This client connects as the printer terminal, and its Prints("Zebra") later holds
			// what was sent to that printer.
			await using var office = await TestClient.StartAsync(Port, printer.Id);

			// What the GS1 module answers for the codes read below; anything else is not GS1.
			var gs1 = app.Context.JSInterop.SetupModule(invocation => invocation.Identifier == "GS1Module.createEncoder");
			gs1.Setup<bool>("trySetDataStr", "^02" + ScanTerminalData.Gtin + "3712^10LOT1").SetResult(true);
			gs1.Setup<bool>("trySetDataStr", "^0205601234567899").SetResult(true);
			// The setup is kept in hri so that its answer can be changed before the second GS1
			// scan.
			var hri = gs1.Setup<string[]>("getHRI");
			hri.SetResult(["(02) " + ScanTerminalData.Gtin, "(37) 12", "(10) LOT1"]);

			var layout = app.Render<DocumentPage>(("DocTypeCode", "RM"));

			// Header: the supplier from its search dialog, the warehouse the goods go to.
			layout.WaitForAssertion(() => layout.Find(".mud-dialog .fa-list").Click(), Wait);
			// The supplier's row is found by its name in the search dialog's table.
			layout.WaitForAssertion(() => layout.FindAll("tr").First(row => row.TextContent.Contains(data.Supplier.Name!)).Click(), Wait);
			ClickButton(layout, "Confirmar");
			WaitForText(layout, data.Supplier.Name!);
			await ConfirmDestinationAsync(layout, data.WarehouseA);

			// A GS1 code: the product of that GTIN, 12 of lot LOT1.
			await Scan(layout, "02" + ScanTerminalData.Gtin + "3712\u001d10LOT1");
			WaitForText(layout, data.Eggs.Name!);
			WaitForText(layout, "LOT1");

			// The supplier's reference, typed in the settings panel's manual field, then its lot read: the quantity dialog adds 5.
			layout.WaitForAssertion(() => layout.Find(".fa-gear").Click(), Wait);
			// The value is set first, and a separate Enter key-up then submits it.
			layout.WaitForAssertion(() => layout.Find("input[type=text]").Change(data.SupplierReference), Wait);
			layout.WaitForAssertion(() => layout.Find("input[type=text]").KeyUp(Key.Enter), Wait);
			WaitForText(layout, data.LargeEggs.Name!);
			// LOT2 is read as the lot of the LargeEggs line just added.
			await Scan(layout, "LOT2");
			// The saved quantity of 6 means the reference read gave 1 and the dialog added 5,
			// since 1 + 5 = 6.
			layout.WaitForAssertion(() => layout.Find(".mud-dialog input").Change("5"), Wait);
			ClickButton(layout, "Confirmar");
			WaitForText(layout, "LOT2");

			// A GS1 code of a GTIN the supplier has not: reported.
			hri.SetResult(["(02) 05601234567899"]);
			await Scan(layout, "0205601234567899");
			WaitForText(layout, "Codigo não encontrado");
			layout.WaitForAssertion(() => Assert.Contains(app.Context.JSInterop.Invocations, i => i.Identifier == "playAudio" && (string?)i.Arguments[0] == "audio/training-program-incorrect2-88735.mp3"), Wait);

			// Each pallet's detail: lay date and producer.
			for (var i = 0; i < 2; i++)
			{
				// There is one edit button for each of the two allocations, and the i-th is
				// clicked on each pass.
				layout.WaitForAssertion(() => layout.FindAll("button").Where(b => b.QuerySelector(".fa-pen-to-square") != null).ElementAt(i).Click(), Wait);
				layout.WaitForComponent<DocumentLineAllocationDetailDialog>(Wait);
				var datePicker = layout.FindComponent<MudDatePicker>();
				// The date goes through the picker's DateChanged callback rather than through its
				// calendar UI.
				await datePicker.InvokeAsync(() => datePicker.Instance.DateChanged.InvokeAsync(DateTime.Today));
				await ChooseAsync(layout.FindComponent<MudSelect<string>>(), data.ProducerCode);
				ClickButton(layout, "Confirmar");
				layout.WaitForAssertion(() => Assert.Empty(layout.FindComponents<DocumentLineAllocationDetailDialog>()), Wait);
			}

			ClickButton(layout, "Gravar");
			WaitForText(layout, "Documento Atualizado!");
			ClickButton(layout, "OK");
			// GetAllOfType returns every RM on the shared Server, so the document is picked by
			// this test's series.
			var saved = Assert.Single(await client.Get<IDocumentService>().GetAllOfType(data.Types["RM"].Id!.Value, ["DocumentStatus", "DocumentLines", "DocumentLines.DocumentLineAllocations", "DocumentLines.DocumentLineAllocations.Lot"]), d => d.SeriesId == data.Series.Id);
			// After Gravar the document is still open.
			Assert.Equal((data.Supplier.Id, data.WarehouseA.Id, "open"), (saved.SupplierId, saved.DestinationLocationId, saved.DocumentStatus!.Code));
			// Ordering by quantity puts 6 before 12.
			Assert.Equal([(data.LargeEggs.Id, 6.0, "LOT2"), (data.Eggs.Id, 12.0, "LOT1")],
				saved.DocumentLines!.OrderBy(l => l.Quantity).Select(l => (l.ProductId, l.Quantity, Assert.Single(l.DocumentLineAllocations!).Lot!.Code)));

			ClickButton(layout, "Finalizar");
			WaitForText(layout, "Documento Finalizado!");
			ClickButton(layout, "OK");
			var finished = await client.Get<IDocumentService>().FindByIdAsync(saved.Id!.Value, ["DocumentStatus"]);
			Assert.Equal("finished", finished!.DocumentStatus!.Code);
			// Exactly one print reaches Zebra, and its copy count matches LabelNumCopies.
			var labels = Assert.Single(office.Prints("Zebra"));
			Assert.Contains($"Barcode = {saved.Barcode}", labels);
			Assert.Contains("Copies: 2", labels);
			// After finishing, the app returns to the RM document list.
			layout.WaitForAssertion(() => Assert.EndsWith("/scan-terminal/Documents/RM", app.Get<NavigationManager>().Uri), Wait);
		}

		/// <summary>
		/// With 0 copies configured, one copy is still expected to print.
		/// </summary>
		[Theory]
		[InlineData(3, 3)]
		[InlineData(0, 1)]
		public async Task A_transport_guide_is_saved_in_transit_and_its_document_printed_in_the_terminals_copies(int copies, int printed)
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			// The guide is saved open, going from warehouse A to a warehouse of another site.
			var guide = await data.SaveDocumentAsync(client, "GT", "open", data.WarehouseA, data.OtherSiteWarehouse);
			var printer = await data.AddPrinterTerminalAsync(client);
			data.Terminal.DocumentPrinterTerminalId = printer.Id;
			data.Terminal.DocumentPrinter = "HP";
			data.Terminal.DocumentNumCopies = copies;
			data.Terminal.DocumentReport = (await client.Get<IReportFileService>().AddAsync(new ReportFile { ReportTypeId = ReportType.Documents, Name = "Guia" + data.Tag })).Id;
			await client.Get<ITerminalService>().UpdateAsync(data.Terminal);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);
			await using var office = await TestClient.StartAsync(Port, printer.Id);

			// Passing a Barcode opens the existing guide instead of a new header.
			var layout = app.Render<DocumentPage>(("DocTypeCode", "GT"), ("Barcode", guide.Barcode!));
			WaitForText(layout, data.Eggs.Name!);
			// A GT has no Finalizar button, and Em Trânsito takes its place.
			Assert.Empty(layout.FindAll("button").Where(b => b.TextContent.Trim() == "Finalizar"));
			ClickButton(layout, "Em Trânsito");
			WaitForText(layout, "Documento em Transito!");
			ClickButton(layout, "OK");

			Assert.Equal("in_transit", (await client.Get<IDocumentService>().FindByIdAsync(guide.Id!.Value, ["DocumentStatus"]))!.DocumentStatus!.Code);
			var print = Assert.Single(office.Prints("HP"));
			Assert.Contains($"Barcode = {guide.Barcode}", print);
			// The copy count in the print is the one set out by the theory's data.
			Assert.Contains($"Copies: {printed}", print);
			layout.WaitForAssertion(() => Assert.EndsWith("/scan-terminal/Documents/GT", app.Get<NavigationManager>().Uri), Wait);
		}

		[Fact]
		public async Task An_internal_move_reads_pallets_of_its_origin_and_adds_more_from_the_location_stock_search()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			var pallets = new List<string>();
			for (var i = 0; i < 2; i++)
			{
				var receipt = await data.SaveDocumentAsync(client, "RM", "finished", null, data.WarehouseA);
				var read = await client.Get<IDocumentService>().FindByIdAsync(receipt.Id!.Value, ["DocumentLines", "DocumentLines.DocumentLineAllocations", "DocumentLines.DocumentLineAllocations.DestinationHandlingUnit"]);
				// Each receipt has one line with one allocation, and its destination handling
				// unit's label code is the pallet read later.
				pallets.Add(read!.DocumentLines!.Single().DocumentLineAllocations!.Single().DestinationHandlingUnit!.LabelCode!);
			}
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);

			// Header: from warehouse A to another warehouse of the same site.
			var layout = app.Render<DocumentPage>(("DocTypeCode", "MS"));
			var header = layout.WaitForComponent<DocumentHeaderDialog>(Wait);
			Location? origin = null;
			layout.WaitForAssertion(() => origin = header.Instance.OriginLocations.Values.SelectMany(l => l).Single(l => l.Id == data.WarehouseA.Id), Wait);
			// The first Location select is the origin and the second is the destination.
			await ChooseAsync(layout.FindComponents<MudSelect<Location>>()[0], origin);
			Location? destination = null;
			// Among the locations named with this test's tag, only one may be offered as a
			// destination.
			layout.WaitForAssertion(() => destination = Assert.Single(header.Instance.DestinationLocations.Values.SelectMany(l => l).Where(l => l.Name!.EndsWith(data.Tag))), Wait);
			Assert.Equal(data.WarehouseB.Id, destination!.Id);
			await ChooseAsync(layout.FindComponents<MudSelect<Location>>()[1], destination);
			ClickButton(layout, "Confirmar");
			layout.WaitForAssertion(() => Assert.Empty(layout.FindComponents<DocumentHeaderDialog>()), Wait);

			// The first pallet read; read again it is refused.
			await Scan(layout, pallets[0]);
			WaitForText(layout, pallets[0]);
			await Scan(layout, pallets[0]);
			// Reading a pallet that is already in the document is refused with a message.
			WaitForText(layout, "Volume já lido");

			// The second from the stock of the origin.
			layout.WaitForAssertion(() => layout.Find(".mud-card .fa-plus").Click(), Wait);
			layout.WaitForAssertion(() => layout.FindAll("tr").First(row => row.TextContent.Contains(pallets[1])).Click(), Wait);
			ClickButton(layout, "Confirmar");
			WaitForText(layout, pallets[1]);
			var line = Assert.Single(layout.FindComponents<DocumentLineComponent>()).Instance.DocumentLine;
			// Both pallets merge into one Eggs line, with one allocation each and 360 in total.
			Assert.Equal((data.Eggs.Id, 360.0, 2), (line.Product!.Id, line.Quantity, line.DocumentLineAllocations.Count));
		}

		[Fact]
		public async Task The_loader_stays_under_the_header_dialog_so_its_fields_can_be_reached()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);

			// The loader is on while the header dialog waits: it lies under the dialog, so a tap reaches the dialog's fields.
			var layout = app.Render<DocumentPage>(("DocTypeCode", "RM"));
			layout.WaitForComponent<DocumentHeaderDialog>(Wait);
			// The loader is the overlay that holds a circular progress indicator.
			var loader = layout.FindComponents<MudOverlay>().Single(o => o.FindAll(".mud-progress-circular").Count > 0);
			// When the provider has no theme, the default MudTheme's z-indexes are used for the
			// comparison.
			Assert.True(loader.Instance.ZIndex < (layout.FindComponent<MudThemeProvider>().Instance.Theme ?? new MudTheme()).ZIndex.Dialog);
		}

		[Fact]
		public async Task A_page_or_barcode_dialog_that_was_left_no_longer_acts_on_scans()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			var guide = await data.SaveDocumentAsync(client, "GT", "in_transit", data.WarehouseA, data.OtherSiteWarehouse);
			var receipt = await data.SaveDocumentAsync(client, "RM", "open", null, data.WarehouseA);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);

			// The transport's barcode dialog opened and cancelled; the receipt's page left with a line selected, then shown again.
			var layout = app.Render<Transport>();
			// The link with the barcode icon opens DocumentBarcodeDialog.
			layout.WaitForAssertion(() => layout.FindAll("a").First(a => a.QuerySelector(".fa-barcode") != null).Click(), Wait);
			ClickButton(layout, "Cancelar");
			layout.WaitForAssertion(() => Assert.Empty(layout.FindComponents<DocumentBarcodeDialog>()), Wait);
			// Render disposes the page shown before, so the first DocumentPage is gone once the
			// second one is shown.
			for (var i = 0; i < 2; i++)
			{
				layout = app.Render<DocumentPage>(("DocTypeCode", "RM"), ("Barcode", receipt.Barcode!));
				WaitForText(layout, data.Eggs.Name!);
				await Scan(layout, data.SupplierReference);
				WaitForText(layout, data.LargeEggs.Name!);
			}

			// The guide's barcode read as a lot: only the page shown asks its quantity, and the transport is not finished.
			await Scan(layout, guide.Barcode!);
			ClickButton(layout, "Confirmar");
			layout.WaitForAssertion(() => Assert.Equal(2, layout.FindComponents<DocumentLineComponent>().Last().Instance.DocumentLine.Quantity), Wait);
			// A single Confirmar leaving no QuantityDialog shows that only one was opened.
			Assert.Empty(layout.FindComponents<QuantityDialog>());
			Assert.Equal("in_transit", (await client.Get<IDocumentService>().FindByIdAsync(guide.Id!.Value, ["DocumentStatus"]))!.DocumentStatus!.Code);
		}

		[Fact]
		public async Task A_receipt_from_a_supplier_request_is_saved_with_a_producer_code_of_that_supplier()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			// The supplier request orders 12 Eggs, and the receipt is built from it.
			var request = await client.Get<IDocumentService>().SaveDocumentAsync(new Document
			{
				DocumentType = data.Types["RF"], DocumentStatus = data.Statuses["open"], Series = data.Series, Date = DateTime.Today, Supplier = data.Supplier,
				DocumentLines = [new DocumentLine { Product = data.Eggs, UOM = data.Unit, Quantity = 12 }]
			});
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);

			// With fromRF the page first lists requests, and the request is picked by its barcode.
			var layout = app.Render<DocumentPage>(("DocTypeCode", "RM"), ("fromRF", true));
			layout.WaitForAssertion(() => layout.FindAll("tr").First(row => row.TextContent.Contains(request.Barcode!)).Click(), Wait);
			ClickButton(layout, "Confirmar");
			await ConfirmDestinationAsync(layout, data.WarehouseA);

			// The ordered eggs arrive: all 12, of one lot, laid today by a producer picked from the supplier's.
			layout.WaitForAssertion(() => layout.FindAll(".mud-card").First(card => card.TextContent.Contains(data.Eggs.Name!)).QuerySelector(".fa-plus")!.Click(), Wait);
			layout.WaitForComponent<DocumentLineAllocationDetailDialog>(Wait);
			// Clicking the button labelled 12 sets the allocation to the ordered quantity.
			ClickButton(layout, "12");
			// The lot code is typed into the last grid item labelled Código Lote.
			layout.WaitForAssertion(() => layout.FindAll(".mud-dialog .mud-grid-item").Last(item => item.TextContent.Contains("Código Lote")).QuerySelector("input")!.Change("LOT3"), Wait);
			var datePicker = layout.FindComponent<MudDatePicker>();
			await datePicker.InvokeAsync(() => datePicker.Instance.DateChanged.InvokeAsync(DateTime.Today));
			string? producer = null;
			// Exactly one producer must be offered, and that one is chosen.
			layout.WaitForAssertion(() => producer = Assert.Single(layout.FindComponents<MudSelectItem<string>>()).Instance.Value, Wait);
			await ChooseAsync(layout.FindComponent<MudSelect<string>>(), producer);
			ClickButton(layout, "Confirmar");
			layout.WaitForAssertion(() => Assert.Single(layout.FindComponents<DocumentLineComponent>().Last().Instance.DocumentLine.DocumentLineAllocations), Wait);
			ClickButton(layout, "Gravar");
			WaitForText(layout, "Documento Atualizado!");

			var saved = Assert.Single(await client.Get<IDocumentService>().GetAllOfType(data.Types["RM"].Id!.Value, ["DocumentLines", "DocumentLines.DocumentLineAllocations", "DocumentLines.DocumentLineAllocations.Lot"]), d => d.SeriesId == data.Series.Id);
			var kept = Assert.Single(saved.DocumentLines!.SelectMany(l => l.DocumentLineAllocations!)).Lot!;
			// The lot is stored with data.ProducerCode, so the producer offered was that one.
			Assert.Equal((data.Supplier.Id, "LOT3", data.ProducerCode), (saved.SupplierId, kept.Code, kept.EggProducerCode));
			// After saving, the page shows the type's description followed by the new barcode.
			Assert.Contains($"{data.Types["RM"].Description} {saved.Barcode}", layout.Markup);
		}

		// A finished receipt's pallet in the warehouse: its label.
		private static async Task<string> ReceivePalletAsync(TestClient client, ScanTerminalData data, Location warehouse)
		{
			var receipt = await data.SaveDocumentAsync(client, "RM", "finished", null, warehouse);
			var read = await client.Get<IDocumentService>().FindByIdAsync(receipt.Id!.Value, ["DocumentLines", "DocumentLines.DocumentLineAllocations", "DocumentLines.DocumentLineAllocations.DestinationHandlingUnit"]);
			return read!.DocumentLines!.Single().DocumentLineAllocations!.Single().DestinationHandlingUnit!.LabelCode!;
		}

		[Fact]
		public async Task A_delivery_to_a_customer_is_saved_with_its_pallets_leaving_the_origin()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			var pallet = await ReceivePalletAsync(client, data, data.WarehouseA);
			// The customer's code and name carry the tag, which keeps it findable on the shared
			// Server.
			var customer = await client.ApiClient.Hub.Customer_AddAsync(new Customer { Code = "C" + data.Tag, Name = "Mercearia " + data.Tag, Active = true });
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);

			// Header: from warehouse A to the customer picked in its search dialog.
			var layout = app.Render<DocumentPage>(("DocTypeCode", "GR"));
			var header = layout.WaitForComponent<DocumentHeaderDialog>(Wait);
			Location? origin = null;
			layout.WaitForAssertion(() => origin = header.Instance.OriginLocations.Values.SelectMany(l => l).Single(l => l.Id == data.WarehouseA.Id), Wait);
			// There is a single Location select here, because the destination is a customer.
			await ChooseAsync(layout.FindComponent<MudSelect<Location>>(), origin);
			layout.WaitForAssertion(() => layout.Find(".mud-dialog .fa-list").Click(), Wait);
			layout.WaitForAssertion(() => layout.FindAll("tr").First(row => row.TextContent.Contains(customer.Name!)).Click(), Wait);
			// This Confirmar closes the customer search, and the next one closes the header.
			ClickButton(layout, "Confirmar");
			WaitForText(layout, customer.Name!);
			ClickButton(layout, "Confirmar");
			layout.WaitForAssertion(() => Assert.Empty(layout.FindComponents<DocumentHeaderDialog>()), Wait);

			await Scan(layout, pallet);
			WaitForText(layout, pallet);
			ClickButton(layout, "Gravar");
			WaitForText(layout, "Documento Atualizado!");
			var saved = Assert.Single(await client.Get<IDocumentService>().GetAllOfType(data.Types["GR"].Id!.Value, ["DocumentLines", "DocumentLines.DocumentLineAllocations"]), d => d.SeriesId == data.Series.Id);
			// The pallet's allocation records warehouse A as the place it leaves from.
			Assert.Equal(data.WarehouseA.Id, Assert.Single(saved.DocumentLines!.SelectMany(l => l.DocumentLineAllocations!)).OriginLocationId);
		}

		[Fact]
		public async Task A_receipt_that_failed_to_finish_stays_open_when_then_saved()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			var receipt = await data.SaveDocumentAsync(client, "RM", "open", null, data.WarehouseA);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);

			// A product read without its lot: finishing is refused; the user removes that line and saves.
			var layout = app.Render<DocumentPage>(("DocTypeCode", "RM"), ("Barcode", receipt.Barcode!));
			WaitForText(layout, data.Eggs.Name!);
			await Scan(layout, data.SupplierReference);
			WaitForText(layout, data.LargeEggs.Name!);
			// The LargeEggs line has no lot, so finishing is refused.
			ClickButton(layout, "Finalizar");
			WaitForText(layout, "Existem detalhes de linha sem Lote atribuido");
			// The last trash button belongs to the LargeEggs line just added.
			layout.WaitForAssertion(() => layout.FindAll("button").Last(b => b.QuerySelector(".fa-trash") != null).Click(), Wait);
			layout.WaitForAssertion(() => Assert.DoesNotContain(data.LargeEggs.Name!, layout.Markup), Wait);
			ClickButton(layout, "Gravar");
			WaitForText(layout, "Documento Atualizado!");

			// The refused finish does not change the status that Gravar stores.
			Assert.Equal("open", (await client.Get<IDocumentService>().FindByIdAsync(receipt.Id!.Value, ["DocumentStatus"]))!.DocumentStatus!.Code);
		}

		[Fact]
		public async Task A_transport_guide_header_offers_the_other_sites_warehouses_and_drops_a_destination_the_new_origin_rules_out()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			// A stock-holding warehouse of no site.
			var stockType = (await client.ApiClient.Hub.LocationType_GetAllAsync()).Single(t => t.HasStock);
			// No site is set on this warehouse.
			await client.Get<ILocationService>().AddAsync(new Location { Code = "D" + data.Tag, Name = "Armazém D " + data.Tag, Active = true, TypeId = stockType.Id });
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);

			var layout = app.Render<DocumentPage>(("DocTypeCode", "GT"));
			var header = layout.WaitForComponent<DocumentHeaderDialog>(Wait);
			// The helper finds the instance the dialog offers for a location by its id.
			Location Offered(Dictionary<Location, List<Location>> groups, Location location) => groups.Values.SelectMany(l => l).Single(l => l.Id == location.Id);
			Location? origin = null;
			layout.WaitForAssertion(() => origin = Offered(header.Instance.OriginLocations, data.WarehouseA), Wait);
			await ChooseAsync(layout.FindComponents<MudSelect<Location>>()[0], origin);
			Location? destination = null;
			layout.WaitForAssertion(() => destination = Offered(header.Instance.DestinationLocations, data.OtherSiteWarehouse), Wait);
			await ChooseAsync(layout.FindComponents<MudSelect<Location>>()[1], destination);

			// The origin moved to the destination's site.
			await ChooseAsync(layout.FindComponents<MudSelect<Location>>()[0], Offered(header.Instance.OriginLocations, data.OtherSiteWarehouse));
			layout.WaitForAssertion(() => Assert.Contains(header.Instance.DestinationLocations.Values.SelectMany(l => l), l => l.Id == data.WarehouseA.Id), Wait);
			Assert.Null(header.Instance.Document.DestinationLocation);
		}

		/// <summary>
		/// The subclass exposes the protected AddRemainingQuantity so it can be called directly.
		/// </summary>
		private sealed class LineProbe : DocumentLineComponent
		{
			public void AddRemaining(DocumentLineAllocationModel allocation) => AddRemainingQuantity(allocation);
		}

		[Fact]
		public void Adding_the_remaining_quantity_to_one_allocation_fills_the_line_up_to_the_ordered_quantity()
		{
			var line = new DocumentLineModel { OrderedQuantity = 10 };
			var first = new DocumentLineAllocationModel { Quantity = 4 };
			var second = new DocumentLineAllocationModel { Quantity = 2 };
			line.DocumentLineAllocations.Add(first);
			line.DocumentLineAllocations.Add(second);
			line.Quantity = 6;

			// The component is never rendered, so its required parameters are given default
			// values.
			new LineProbe { OperationType = OperationType.Purchase, DocumentLine = line, OnAddDocumentLineAllocationClick = default, OnEditDocumentLineAllocationClick = default }.AddRemaining(second);
			// The remaining quantity is 10 − 6 = 4, and all of it goes to the second allocation,
			// so 2 becomes 6 and the line becomes 10, while the first stays at 4.
			Assert.Equal((4.0, 6.0, 10.0), (first.Quantity, second.Quantity, line.Quantity));
		}
	}
}
