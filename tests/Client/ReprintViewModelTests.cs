/*
 * Tests the two reprint view models against the server. Three receipts are saved in two warehouses
 * over two days. The view model is built and touched only through ui.Invoke, and its list is
 * polled until it shows the expected barcodes after each warehouse or date change. Selecting an
 * item enables PrintCommand, whose output lands in the client's print folder.
 */
using Reporting.Interfaces;
using Shared.Client.ViewModels;
using Shared.Data.Entities;
using Tests.Server;

namespace Tests.Client
{
	[Collection("Client")]
	public class ReprintViewModelTests
	{
		private readonly ServerProcess _server;
		private readonly int _port;

		public ReprintViewModelTests(ServerFixture fixture)
		{
			_server = fixture.Server;
			_port = new Uri(_server.Url).Port;
		}

		// Receipts: yesterday and today in warehouse 1, today in warehouse 2 (saved in date order, as the Server requires).
		private async Task<(ClientTestData data, Document yesterday1, Document today1, Document today2, string report)> SetUpAsync(TestClient client, string reportType)
		{
			var data = await ClientTestData.CreateAsync(client, _server);
			// Yesterday's receipt in warehouse 1 has two pallets of 90, today's receipt in
			// warehouse 1 has one of 180, and today's in warehouse 2 has one of 360.
			var yesterday1 = await data.SaveReceiptAsync(client, data.Warehouse1, DateTime.Today.AddDays(-1).AddHours(10), 90, 90);
			var today1 = await data.SaveReceiptAsync(client, data.Warehouse1, DateTime.Today.AddHours(8), 180);
			var today2 = await data.SaveReceiptAsync(client, data.Warehouse2, DateTime.Today.AddHours(9), 360);
			var report = await client.Get<IReportFileService>().AddAsync(new ReportFile { ReportTypeId = reportType, Name = "R" + Guid.NewGuid().ToString("N")[..6] });
			return (data, yesterday1, today1, today2, report.Id!);
		}

		[Fact]
		public async Task ReprintDocumentViewModel_lists_the_documents_of_its_warehouse_and_date_and_prints_the_selected_one()
		{
			await using var client = await TestClient.StartAsync(_port);
			var (data, yesterday1, today1, today2, report) = await SetUpAsync(client, ReportType.Documents);
			using var ui = new UiThread();

			var vm = ui.Invoke(() => new ReprintDocumentViewModel(data.Receipt, "HP", report, [data.Warehouse1, data.Warehouse2], data.Warehouse1));
			// Listed joins the barcodes with commas, and it is also passed to Eventually so a
			// timeout shows the list as it then stands.
			string Listed() => ui.Invoke(() => string.Join(",", vm.Documents.Select(d => d.Barcode)));
			// The view model starts on warehouse 1 and today, so only today1 is listed.
			await Eventually.True(() => Listed() == today1.Barcode, "today's documents of warehouse 1", Listed);
			// No document is selected yet, so printing is not allowed.
			Assert.False(vm.PrintCommand.CanExecute(null));

			ui.Invoke(() => vm.SelectedWarehouse = data.Warehouse2);
			await Eventually.True(() => Listed() == today2.Barcode, "today's documents of warehouse 2", Listed);
			// Warehouse 1 is chosen again before the date changes, so the next list holds only
			// yesterday1.
			ui.Invoke(() => vm.SelectedWarehouse = data.Warehouse1);
			ui.Invoke(() => vm.SelectedDate = DateTime.Today.AddDays(-1));
			await Eventually.True(() => Listed() == yesterday1.Barcode, "yesterday's documents of warehouse 1", Listed);

			ui.Invoke(() => vm.SelectedDocument = vm.Documents[0]);
			Assert.True(vm.PrintCommand.CanExecute(null));
			// The command is started on the UI thread, and its task is awaited here.
			await ui.Invoke(() => vm.PrintCommand.ExecuteAsync(null));
			var print = Assert.Single(client.Prints("HP"));
			Assert.Contains($"({report})", print);
			Assert.Contains($"Barcode = {yesterday1.Barcode}", print);
		}

		[Fact]
		public async Task ReprintLabelsViewModel_lists_the_pallets_of_its_warehouse_and_date_and_prints_the_selected_ones_label()
		{
			await using var client = await TestClient.StartAsync(_port);
			var (data, yesterday1, today1, today2, report) = await SetUpAsync(client, ReportType.PalletLabels);
			using var ui = new UiThread();

			var vm = ui.Invoke(() => new ReprintLabelsViewModel(data.Receipt, "Zebra", report, [data.Warehouse1, data.Warehouse2], data.Warehouse1));
			// Each entry pairs a document as Key with one of its handling units as Value.
			string Listed() => ui.Invoke(() => string.Join(",", vm.HandlingUnits.Select(p => p.Key.Barcode)));
			await Eventually.True(() => Listed() == today1.Barcode, "today's pallet of warehouse 1", Listed);
			Assert.False(vm.PrintCommand.CanExecute(null));

			ui.Invoke(() => vm.SelectedWarehouse = data.Warehouse2);
			await Eventually.True(() => Listed() == today2.Barcode, "today's pallet of warehouse 2", Listed);
			ui.Invoke(() => vm.SelectedWarehouse = data.Warehouse1);
			ui.Invoke(() => vm.SelectedDate = DateTime.Today.AddDays(-1));
			// Both of yesterday's pallets belong to one receipt, so its barcode appears twice.
			await Eventually.True(() => Listed() == $"{yesterday1.Barcode},{yesterday1.Barcode}", "yesterday's two pallets of warehouse 1", Listed);
			Assert.Equal(2, vm.HandlingUnits.Select(p => p.Value.Id).Distinct().Count());

			// Selecting one pallet means the print must report a single handling unit.
			ui.Invoke(() => vm.SelectedHandlingUnit = vm.HandlingUnits[1]);
			Assert.True(vm.PrintCommand.CanExecute(null));
			await ui.Invoke(() => vm.PrintCommand.ExecuteAsync(null));
			var print = Assert.Single(client.Prints("Zebra"));
			Assert.Contains($"Barcode = {yesterday1.Barcode}", print);
			Assert.Contains("HandlingUnits = [1 items]", print);
		}
	}
}
