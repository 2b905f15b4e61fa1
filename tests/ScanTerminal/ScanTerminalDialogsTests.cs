/*
 * Drives the scan terminal's dialogs with bUnit against the shared server process. Each test seeds
 * its own ScanTerminalData through a TestClient, then starts a ScanTerminalApp on the same port,
 * either with no terminal or with the seeded one. Tests render a page and wait with the Wait
 * timeout. They act through the ScanTerminalApp helpers ChooseAsync, ClickButton and WaitForText,
 * or open dialogs directly through the app's IDialogService and await their results. Checks look
 * both at the rendered markup and at what the server then holds.
 */
using System.Reflection;
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Reporting.Interfaces;
using Server.Client.Dialogs;
using Server.Client.Layout;
using Server.Client.Models;
using Server.Client.Pages;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Events.Models;
using Shared.Events.Services;
using Shared.Interfaces;
using Tests.Client;
using Tests.Server;
using static Tests.ScanTerminal.ScanTerminalApp;

namespace Tests.ScanTerminal
{
	// The terminal's own settings and the search dialogs, against the real Server.
	[Collection("Client")]
	public class ScanTerminalDialogsTests
	{
		/// <summary>
		/// Comes from the injected fixture and is shared by every test here; tests stay apart only
		/// through each data set's Tag.
		/// </summary>
		private readonly ServerProcess _server;

		public ScanTerminalDialogsTests(ServerFixture fixture)
		{
			_server = fixture.Server;
		}

		/// <summary>
		/// The port is read back from Url, which ServerProcess.StartAsync sets to a free loopback
		/// port; both the client and the app connect there.
		/// </summary>
		private int Port => new Uri(_server.Url).Port;

		[Fact]
		public async Task A_browser_without_a_terminal_chooses_one_and_keeps_it()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			// Passing null starts the app without a terminal id; the test then expects Home to
			// open SelectTerminalDialog.
			await using var app = await ScanTerminalApp.StartAsync(Port, null);

			var layout = app.Render<Home>();
			layout.WaitForComponent<SelectTerminalDialog>(Wait);
			// The option to choose is taken from the handheld terminals the service returns,
			// matched by id to the seeded one, so it is a freshly loaded instance rather than
			// data.Terminal.
			var terminal = (await client.Get<ITerminalService>().GetByTerminalTypeCodeAsync("handheld")).Single(t => t.Id == data.Terminal.Id);
			await ChooseAsync(layout.FindComponent<MudSelect<Terminal>>(), terminal);
			ClickButton(layout, "Confirmar");

			// Confirming must set the ApiClient's TerminalId and also write the id's string to
			// localStorage under MainLayout.TerminalIdKey; the recorded JS interop calls are
			// searched for that setItem.
			layout.WaitForAssertion(() => Assert.Contains("Operações Disponíveis", layout.Markup), Wait);
			Assert.Equal(data.Terminal.Id, app.ApiClient.TerminalId);
			Assert.Contains(app.Context.JSInterop.Invocations, i => i.Identifier == "localStorage.setItem" && (string?)i.Arguments[0] == MainLayout.TerminalIdKey && (string?)i.Arguments[1] == data.Terminal.Id.ToString());
		}

		[Fact]
		public async Task The_terminal_settings_choose_its_printers_reports_and_copies_and_keep_them()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			// A second terminal with two printers synced by name, plus one PalletLabels and one
			// Documents report file, give the settings dialog choices to offer.
			var office = await data.AddPrinterTerminalAsync(client);
			await client.Get<ITerminalPrinterService>().SyncAllAsync(office.Id!.Value, ["Zebra", "HP"]);
			var reports = client.Get<IReportFileService>();
			var labels = await reports.AddAsync(new ReportFile { ReportTypeId = ReportType.PalletLabels, Name = "Etiqueta" + data.Tag });
			var guide = await reports.AddAsync(new ReportFile { ReportTypeId = ReportType.Documents, Name = "Guia" + data.Tag });
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);

			var layout = app.Render<Documents>(("DocType", "RM"));
			// The click runs inside WaitForAssertion, so it is retried until the page has rendered
			// the gear icon.
			layout.WaitForAssertion(() => layout.Find(".fa-gear").Click(), Wait);
			ClickButton(layout, "Definições de Terminal");
			var settings = layout.WaitForComponent<TerminalSettingsDialog>(Wait);
			// Finds the office terminal's printer by name in what the dialog loaded;
			// SingleOrDefault gives null if it is not there yet.
			TerminalPrinter? Printer(string name) => settings.Instance.TerminalPrinters.SingleOrDefault(p => p.TerminalId == office.Id && p.Name == name);
			// Waiting for the guide among DocumentReports makes sure the selects are filled before
			// any choice is made.
			layout.WaitForAssertion(() => Assert.Contains(settings.Instance.DocumentReports, r => r.Id == guide.Id), Wait);

			// Index 0 of each list holds the label settings and index 1 the document settings, as
			// the checks on the saved terminal below show.
			var printers = layout.FindComponents<MudSelect<TerminalPrinter>>();
			var reportSelects = layout.FindComponents<MudSelect<string>>();
			var copies = layout.FindComponents<MudNumericField<int>>();
			await ChooseAsync(printers[0], Printer("Zebra")!);
			await ChooseAsync(reportSelects[0], labels.Id!);
			// Sets the copies by invoking the field's ValueChanged through the component's
			// InvokeAsync rather than typing into it.
			await copies[0].InvokeAsync(() => copies[0].Instance.ValueChanged.InvokeAsync(2));
			await ChooseAsync(printers[1], Printer("HP")!);
			await ChooseAsync(reportSelects[1], guide.Id!);
			ClickButton(layout, "Gravar");
			layout.WaitForAssertion(() => Assert.Empty(layout.FindComponents<TerminalSettingsDialog>()), Wait);

			Terminal? kept = null;
			// Polls until DocumentReport is saved, calling .Result inside the predicate. The test
			// then expects label printer "Zebra", the labels report and 2 copies, and document
			// printer "HP" with the guide report.
			await Eventually.True(() => (kept = client.Get<ITerminalService>().FindByIdAsync(data.Terminal.Id!.Value).Result)!.DocumentReport != null, "the terminal saved");
			Assert.Equal((office.Id, "Zebra", labels.Id, 2), (kept!.LabelPrinterTerminalId, kept.LabelPrinter, kept.LabelReport, kept.LabelNumCopies));
			Assert.Equal((office.Id, "HP", guide.Id), (kept.DocumentPrinterTerminalId, kept.DocumentPrinter, kept.DocumentReport));
		}

		[Fact]
		public async Task The_search_dialogs_list_what_they_may_and_answer_the_pick()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			// The customer is added through the hub because ScanTerminalData makes none.
			var customer = await client.ApiClient.Hub.Customer_AddAsync(new Customer { Code = "C" + data.Tag, Name = "Mercearia " + data.Tag, Active = true });
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);
			var layout = app.Render<Home>();
			layout.WaitForAssertion(() => Assert.Contains("Operações Disponíveis", layout.Markup), Wait);
			var dialogs = app.Get<IDialogService>();

			// Opens the dialog through InvokeAsync and clicks the first table row whose text
			// contains row once it appears. It then confirms and returns the result's Data,
			// failing if no result arrives within Wait.
			async Task<object?> PickAsync<TDialog>(DialogParameters parameters, string row) where TDialog : IComponent
			{
				var dialog = await layout.InvokeAsync(() => dialogs.ShowAsync<TDialog>(null, parameters));
				layout.WaitForAssertion(() => layout.FindAll("tr").First(r => r.TextContent.Contains(row)).Click(), Wait);
				ClickButton(layout, "Confirmar");
				return (await dialog.Result.WaitAsync(Wait))!.Data;
			}

			// Products of the supplier's types, but those already on the document.
			var rawEgg = data.Eggs.ProductTypeId!.Value;
			// Allows rawegg products but excludes Eggs, so LargeEggs is the one picked and Eggs'
			// name must appear nowhere in the markup.
			var productFilter = new ProductFilter { ProductTypeIds = [rawEgg], ExcludedProductIds = [data.Eggs.Id!.Value] };
			var product = await PickAsync<ProductSearchDialog>(new DialogParameters<ProductSearchDialog> { { x => x.ProductFilter, productFilter } }, data.LargeEggs.Name!);
			Assert.Equal(data.LargeEggs.Id, Assert.IsType<Product>(product).Id);
			Assert.DoesNotContain(data.Eggs.Name!, layout.Markup);

			// The supplier and customer dialogs open with no parameters; each must answer the
			// picked entity, compared by id.
			Assert.Equal(data.Supplier.Id, Assert.IsType<Supplier>(await PickAsync<SupplierSearchDialog>(new DialogParameters(), data.Supplier.Name!)).Id);
			Assert.Equal(customer.Id, Assert.IsType<Customer>(await PickAsync<CustomerSearchDialog>(new DialogParameters(), customer.Name!)).Id);

			// Only the input under the label containing "Parametro 2" is checked before
			// confirming, so the DummyQualityControlModel returned must have just Parameter2 true.
			var qualityControl = await layout.InvokeAsync(() => dialogs.ShowAsync<QualityControlDialog>(null, new DialogParameters()));
			layout.WaitForAssertion(() => layout.FindAll("label").First(l => l.TextContent.Contains("Parametro 2")).QuerySelector("input")!.Change(true), Wait);
			ClickButton(layout, "Confirmar");
			var model = Assert.IsType<DummyQualityControlModel>((await qualityControl.Result.WaitAsync(Wait))!.Data);
			Assert.Equal((false, true, false), (model.Parameter1, model.Parameter2, model.Parameter3));
		}

		[Fact]
		public async Task A_search_narrows_the_rows_of_the_search_dialogs()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			var otherSupplier = await client.Get<ISupplierService>().AddAsync(new Supplier { Code = "G" + data.Tag, Name = "Granja " + data.Tag, Active = true });
			var customer = await client.ApiClient.Hub.Customer_AddAsync(new Customer { Code = "C" + data.Tag, Name = "Mercearia " + data.Tag, Active = true });
			var otherCustomer = await client.ApiClient.Hub.Customer_AddAsync(new Customer { Code = "D" + data.Tag, Name = "Padaria " + data.Tag, Active = true });
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);
			var layout = app.Render<Home>();
			layout.WaitForAssertion(() => Assert.Contains("Operações Disponíveis", layout.Markup), Wait);
			var dialogs = app.Get<IDialogService>();

			// Waits until the row to be dropped is shown, then types the search into the dialog's
			// input. It waits until that row is gone while the kept one stays, and closes the
			// dialog so the next search starts with none open.
			async Task SearchAsync<TDialog>(string search, string kept, string dropped) where TDialog : IComponent
			{
				var dialog = await layout.InvokeAsync(() => dialogs.ShowAsync<TDialog>());
				WaitForText(layout, dropped);
				layout.WaitForAssertion(() => layout.Find(".mud-dialog input").Change(search), Wait);
				layout.WaitForAssertion(() => Assert.DoesNotContain(dropped, layout.Markup), Wait);
				Assert.Contains(kept, layout.Markup);
				await layout.InvokeAsync(() => dialog.Close());
			}

			// Products and suppliers are searched by name, customers by code.
			await SearchAsync<ProductSearchDialog>("Ovos L " + data.Tag, data.LargeEggs.Name!, data.Eggs.Name!);
			await SearchAsync<SupplierSearchDialog>(data.Supplier.Name!, data.Supplier.Name!, otherSupplier.Name!);
			await SearchAsync<CustomerSearchDialog>(customer.Code!, customer.Name!, otherCustomer.Name!);
		}

		[Fact]
		public async Task Cancelled_dialogs_answer_cancelled_and_leave_the_terminal_as_it_was()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);
			var layout = app.Render<Home>();
			layout.WaitForAssertion(() => Assert.Contains("Operações Disponíveis", layout.Markup), Wait);
			var dialogs = app.Get<IDialogService>();

			// Opens the dialog and waits for it to render, then runs the optional edit, clicks
			// "Cancelar" and returns the whole DialogResult.
			async Task<DialogResult> CancelAsync<TDialog>(DialogParameters parameters, Func<Task>? edit = null) where TDialog : IComponent
			{
				var dialog = await layout.InvokeAsync(() => dialogs.ShowAsync<TDialog>(null, parameters));
				layout.WaitForComponent<TDialog>(Wait);
				if (edit != null)
					await edit();
				ClickButton(layout, "Cancelar");
				return (await dialog.Result.WaitAsync(Wait))!;
			}

			Assert.True((await CancelAsync<ProductSearchDialog>(new DialogParameters<ProductSearchDialog> { { x => x.ProductFilter, new ProductFilter() } })).Canceled);
			// StockLevelSearchDialog takes an InventoryFilter; one for Eggs in WarehouseA is
			// passed.
			var stock = new InventoryFilter { ProductId = data.Eggs.Id, LocationId = data.WarehouseA.Id };
			Assert.True((await CancelAsync<StockLevelSearchDialog>(new DialogParameters<StockLevelSearchDialog> { { x => x.InventoryFilter, stock } })).Canceled);

			// The copies changed in the settings, then cancelled: the terminal the caller holds keeps its own.
			var terminal = data.Terminal;
			// Captured before the dialog opens. Both numeric fields are then set to 4 and
			// cancelled, and the Terminal object passed in must still hold these two values.
			var kept = (terminal.LabelNumCopies, terminal.DocumentNumCopies);
			var settings = await CancelAsync<TerminalSettingsDialog>(new DialogParameters<TerminalSettingsDialog> { { x => x.Terminal, terminal } }, async () =>
			{
				foreach (var copies in layout.FindComponents<MudNumericField<int>>())
					await copies.InvokeAsync(() => copies.Instance.ValueChanged.InvokeAsync(4));
			});
			Assert.True(settings.Canceled);
			Assert.Equal(kept, (terminal.LabelNumCopies, terminal.DocumentNumCopies));
		}

		[Fact]
		public async Task A_closed_terminal_selection_dialog_no_longer_listens_for_terminal_changes()
		{
			await using var client = await TestClient.StartAsync(Port);
			var data = await ScanTerminalData.CreateAsync(client, _server);
			await using var app = await ScanTerminalApp.StartAsync(Port, data.Terminal.Id);
			var layout = app.Render<Home>();
			layout.WaitForAssertion(() => Assert.Contains("Operações Disponíveis", layout.Markup), Wait);
			// Reads the private _registrations list of the app's EntityEventStore by reflection,
			// so renaming that field or changing its type breaks this test.
			var registrations = (List<EventHandlerRegistration>)typeof(EntityEventStore).GetField("_registrations", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(app.Get<IEntityEventStore>())!;
			// Counts the handlers registered for EntitiesChangedEvent<Terminal>, under a lock on
			// the list itself.
			int Listeners() { lock (registrations) return registrations.Count(r => r.EventType == typeof(EntitiesChangedEvent<Terminal>)); }
			var before = Listeners();

			// Two open-and-close rounds must leave the count where it began; a subscription kept
			// after each close would raise it by at least one per round.
			for (var i = 0; i < 2; i++)
			{
				var dialog = await layout.InvokeAsync(() => app.Get<IDialogService>().ShowAsync<SelectTerminalDialog>());
				layout.WaitForComponent<SelectTerminalDialog>(Wait);
				await layout.InvokeAsync(() => dialog.Close());
				layout.WaitForAssertion(() => Assert.Empty(layout.FindComponents<SelectTerminalDialog>()), Wait);
			}
			Assert.Equal(before, Listeners());
		}
	}
}
