/*
 * Tests printing from one terminal to another. A scanner client sets up a receipt, two report
 * files and a printServer terminal. A second client, started as that terminal, prints into its own
 * folder, where Prints reads the output. The second test expects false replies when that terminal
 * is not connected, or when the report or the document does not exist.
 */
using System.Text.Json;
using Reporting.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;
using Shared.QR;
using Tests.Server;

namespace Tests.Client
{
	// A scan terminal (A) asks the Server to have the printer terminal (B) print; B prints through DocumentPrintingService.
	[Collection("Client")]
	public class RemotePrintingTests
	{
		private readonly ServerProcess _server;
		private readonly int _port;

		public RemotePrintingTests(ServerFixture fixture)
		{
			_server = fixture.Server;
			_port = new Uri(_server.Url).Port;
		}

		private async Task<(Terminal printer, Document document, string labels, string guide)> SetUpAsync(TestClient scanner)
		{
			var data = await ClientTestData.CreateAsync(scanner, _server);
			// Two pallets of 180 give a single line of 360, which the QR check later reads back.
			var document = await data.SaveReceiptAsync(scanner, data.Warehouse1, DateTime.Today.AddHours(8), 180, 180);
			var reports = scanner.Get<IReportFileService>();
			var labels = await reports.AddAsync(new ReportFile { ReportTypeId = ReportType.PalletLabels, Name = "Etiqueta" + Guid.NewGuid().ToString("N")[..6] });
			var guide = await reports.AddAsync(new ReportFile { ReportTypeId = ReportType.Documents, Name = "Guia" + Guid.NewGuid().ToString("N")[..6] });
			var printServer = (await scanner.ApiClient.Hub.TerminalType_GetAllAsync()).Single(tt => tt.Code == "printServer");
			var printer = await scanner.Get<ITerminalService>().AddAsync(new Terminal { Code = "P" + Guid.NewGuid().ToString("N")[..6], Name = "Escritório", Active = true, TerminalTypeId = printServer.Id });
			// The report files' ids are strings and are returned as the report names to print
			// with.
			return (printer, document, labels.Id!, guide.Id!);
		}

		[Fact]
		public async Task The_printer_terminal_prints_the_labels_and_the_document_a_scan_terminal_asks_for()
		{
			await using var scanner = await TestClient.StartAsync(_port);
			var (printer, document, labels, guide) = await SetUpAsync(scanner);
			// This client connects as the printer terminal; started after the scanner, it also
			// takes over the static ServiceLocator.
			await using var office = await TestClient.StartAsync(_port, printer.Id);

			// The last argument asks for 2 copies, and true means the printer terminal printed.
			Assert.True(await scanner.ApiClient.Hub.Terminal_PrintLabelsAsync(printer.Id!.Value, document.Id!.Value, "Zebra", labels, 2));
			var labelPrint = Assert.Single(office.Prints("Zebra"));
			// The print text names the report id in parentheses, and its HandlingUnits count
			// matches the receipt's two pallets.
			Assert.Contains($"({labels})", labelPrint);
			Assert.Contains("Copies: 2", labelPrint);
			Assert.Contains($"Barcode = {document.Barcode}", labelPrint);
			Assert.Contains("HandlingUnits = [2 items]", labelPrint);

			Assert.True(await scanner.ApiClient.Hub.Terminal_PrintDocumentAsync(printer.Id.Value, document.Id.Value, "HP", guide));
			var documentPrint = Assert.Single(office.Prints("HP"));
			Assert.Contains($"Barcode = {document.Barcode}", documentPrint);
			// Nothing may land in the scanner's own HP folder, because the print must happen on
			// the printer terminal.
			Assert.Empty(scanner.Prints("HP"));

			// The QR codes: parts that each know their place, which joined give back the documents.
			var parts = documentPrint[documentPrint.IndexOf("[QRCodes]")..].Split('\n').Where(l => l.TrimStart().StartsWith("Data = ")).Select(l => l.TrimStart()["Data = ".Length..].TrimEnd('\r')).ToList();
			Assert.True(parts.Count > 1, $"{parts.Count} part(s)");
			// Each part stays within DocumentQRService.MaxPartLength, which is why one document
			// splits into more than one part.
			Assert.All(parts, part => Assert.True(part.Length <= DocumentQRService.MaxPartLength));
			Assert.Contains($"Total = {parts.Count}", documentPrint);
			// Joined in printed order, the parts form the JSON of a list of documents.
			var documents = JsonSerializer.Deserialize<List<Document>>(string.Concat(parts))!;
			Assert.Equal(document.Id, Assert.Single(documents).Id);
			Assert.Equal(360, Assert.Single(documents[0].DocumentLines!).Quantity);
		}

		[Fact]
		public async Task Printing_answers_false_when_the_printer_terminal_is_not_connected_or_cannot_print()
		{
			await using var scanner = await TestClient.StartAsync(_port);
			var (printer, document, labels, guide) = await SetUpAsync(scanner);

			// The printer terminal has no connected client yet, so both requests come back false.
			Assert.False(await scanner.ApiClient.Hub.Terminal_PrintLabelsAsync(printer.Id!.Value, document.Id!.Value, "Zebra", labels));
			Assert.False(await scanner.ApiClient.Hub.Terminal_PrintDocumentAsync(printer.Id.Value, document.Id.Value, "HP", guide));

			await using var office = await TestClient.StartAsync(_port, printer.Id);
			// With the terminal connected, a report path that does not exist and a random document
			// id must still give false.
			Assert.False(await scanner.ApiClient.Hub.Terminal_PrintLabelsAsync(printer.Id.Value, document.Id.Value, "Zebra", "palletLabels/missing.frx"));
			Assert.False(await scanner.ApiClient.Hub.Terminal_PrintDocumentAsync(printer.Id.Value, Guid.NewGuid(), "HP", guide));
			// The failed requests must leave nothing in either printer folder.
			Assert.Empty(office.Prints("Zebra"));
			Assert.Empty(office.Prints("HP"));
		}
	}
}
