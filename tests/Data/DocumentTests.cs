/*
 * Exercises the document service on a fresh DataServices database for each test. Saving receipts
 * assigns numbers and barcodes, fills in names and base quantities, and creates lots and pallets.
 * Invalid receipts are refused without writing anything. Status changes, lookups, paging and
 * navigation by type and series are checked over two saved receipts. Each test creates its master
 * data first, because every receipt needs the seeded types and the added series, supplier and
 * warehouses.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

namespace Tests.Data
{
	public class DocumentTests
	{
		/// <summary>
		/// Every receipt dates from this day, which is why the pallet labels below carry 250310.
		/// </summary>
		private static readonly DateTime Day = new DateTime(2025, 3, 10, 8, 30, 0);

		[Fact]
		public async Task SavingAReceiptNumbersAndFillsItAndCreatesItsLotsAndPallets()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			var documents = data.Get<IDocumentService>();

			// Two allocations of lot L1, each on a new pallet; this is the first receipt in series
			// A, so it is numbered 1.
			var first = await documents.SaveDocumentAsync(md.Receipt(Day, md.Open, md.Allocation(30, md.Warehouse1, "L1"), md.Allocation(20, md.Warehouse1, "L1")));
			var second = md.Receipt(Day.AddHours(1), md.Open, md.Allocation(2, md.Warehouse1, "L2"));
			// The line and its allocation both switch to the dozen, so 2 dozen give a base
			// quantity of 24 at factor 12.
			second.DocumentLines![0].UOM = md.Dozen;
			second.DocumentLines[0].DocumentLineAllocations![0].UOM = md.Dozen;
			// A note line has no product or quantity; the test checks that it is stored and kept
			// apart from the product line.
			second.DocumentLines.Add(new DocumentLine { LineType = "note", Description = "Entregue à tarde" });
			second = await documents.SaveDocumentAsync(second);

			Assert.Equal((1, "RM.A000001", "RM", "A", "Quinta", "Armazém 1"),
				(first.Number, first.Barcode, first.DocumentTypeCode, first.SeriesCode, first.SupplierName, first.DestinationLocationName));
			Assert.Equal((2, "RM.A000002"), (second.Number, second.Barcode));

			var stored = (await documents.FindByIdAsync(first.Id!.Value, ["DocumentLines.DocumentLineAllocations"]))!;
			var line = stored.DocumentLines!.Single();
			// Base quantities at factor 1: the line holds 30 + 20 = 50, and each allocation holds
			// its own quantity.
			Assert.Equal(("Ovo cru", "OVO", "Unidade", 50.0), (line.Description, line.ProductReference, line.UOMName, line.BaseQuantity));
			var allocations = line.DocumentLineAllocations!.OrderBy(a => a.Quantity).ToList();
			Assert.Equal([20.0, 30.0], allocations.Select(a => a.BaseQuantity));

			// One lot per code, linked by both allocations; one new pallet per allocation, labelled series + location + day + counter.
			var lot = (await data.Get<ILotService>().GetAllAsync(new LotFilter { Code = "L1" })).Single();
			Assert.Equal((md.Eggs.Id, md.Series.Id, md.Purchased.Id), (lot.ProductId, lot.SeriesId, lot.LotTypeId));
			Assert.All(allocations, a => Assert.Equal(lot.Id, a.LotId));
			var pallets = await data.Get<IHandlingUnitService>().GetByIdsAsync(allocations.Select(a => a.DestinationHandlingUnitId!.Value));
			// The labels trace as A (series) + W1 + 250310 + a four-digit counter, giving 0001 and
			// 0002 for the two new pallets.
			Assert.Equal(["AW12503100001", "AW12503100002"], pallets.Select(p => p.LabelCode).Order());

			var secondLines = (await documents.FindByIdAsync(second.Id!.Value, ["DocumentLines.DocumentLineAllocations"]))!.DocumentLines!;
			Assert.Equal("Entregue à tarde", secondLines.Single(l => l.LineType == "note").Description);
			var dozen = secondLines.Single(l => l.LineType != "note");
			Assert.Equal((24.0, 24.0, 12.0), (dozen.BaseQuantity, dozen.DocumentLineAllocations!.Single().BaseQuantity, dozen.UOMFactor));

			// Saved again as the scan terminal does after loading it: the 20-egg pallet dropped, a 5-egg one added.
			const string allocation = "DocumentLines.DocumentLineAllocations.";
			// Loaded by barcode with its navigations, so the graph passed back to the save holds
			// existing entities alongside the new allocation.
			var loaded = (await documents.FindByBarcodeAsync("RM.A000001", ["DocumentType", "DocumentStatus", "Series", "Supplier", "DestinationLocation", "DocumentLines.Product", "DocumentLines.UOM",
				allocation + "Lot", allocation + "Product.StockTrackingType", allocation + "Product.ProductType", allocation + "UOM", allocation + "DestinationLocation"]))!;
			var edited = loaded.DocumentLines!.Single();
			edited.Quantity = 35;
			// The 30-egg allocation is kept as loaded and a new 5-egg allocation of lot L1 is
			// added; the line quantity of 35 matches their sum, as the save requires.
			edited.DocumentLineAllocations = [edited.DocumentLineAllocations!.Single(a => a.Quantity == 30), md.Allocation(5, md.Warehouse1, "L1")];
			var resaved = await documents.SaveDocumentAsync(loaded);
			// Saving again keeps the id, number and barcode instead of numbering a new document.
			Assert.Equal((first.Id, 1, "RM.A000001"), (resaved.Id, resaved.Number, resaved.Barcode));
			line = (await documents.FindByIdAsync(first.Id!.Value, ["DocumentLines.DocumentLineAllocations.DestinationHandlingUnit"]))!.DocumentLines!.Single();
			Assert.Equal((35.0, 2), (line.BaseQuantity, line.DocumentLineAllocations!.Count));
			// The kept pallet keeps 0001. The new pallet gets 0004, because 0002 went to the
			// dropped allocation and 0003 to receipt 2's pallet on the same day and location.
			Assert.Equal([("AW12503100001", 30.0), ("AW12503100004", 5.0)], line.DocumentLineAllocations.Select(a => (a.DestinationHandlingUnit!.LabelCode, a.Quantity)).Order());
			// The new allocation's lot object with code L1 is matched to the stored lot instead of
			// creating another one.
			Assert.All(line.DocumentLineAllocations, a => Assert.Equal(lot.Id, a.LotId));
		}

		[Fact]
		public async Task InvalidDocumentsAreRefusedAndNothingIsSaved()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			var documents = data.Get<IDocumentService>();
			await documents.SaveDocumentAsync(md.Receipt(Day, md.Open, md.Allocation(30, md.Warehouse1, "L1")));

			// Builds a valid receipt for a new lot L2, spoils one part of it, and expects the save
			// to throw with the given text in its message; days shifts the date.
			async Task Refused(string reason, Action<Document> spoil, int days = 0)
			{
				var document = md.Receipt(Day.AddDays(days), md.Open, md.Allocation(30, md.Warehouse1, "L2"));
				spoil(document);
				Assert.Contains(reason, (await Assert.ThrowsAnyAsync<Exception>(() => documents.SaveDocumentAsync(document))).Message);
			}
			await Refused("Documento sem linhas", d => d.DocumentLines = []);
			await Refused("A quantidade da linha não corresponde", d => d.DocumentLines![0].Quantity = 31);
			await Refused("sem Cod. Produtor", d => d.DocumentLines![0].DocumentLineAllocations![0].Lot!.EggProducerCode = null);
			await Refused("Fornecedor inválido", d => d.Supplier = null);
			// Dated the day before the first receipt and otherwise valid, so the date alone causes
			// the refusal.
			await Refused("não pode ser anterior", d => { }, -1);

			// Only the setup receipt and its lot L1 remain, so none of the refused saves left
			// behind a document or an L2 lot.
			Assert.Single(await documents.GetAllOfType(md.RM.Id!.Value));
			Assert.Single(await data.Get<ILotService>().GetAllAsync());
		}

		[Fact]
		public async Task DocumentsChangeStatusAndAreFoundListedAndPaged()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			var documents = data.Get<IDocumentService>();
			var customer = await data.Get<ICustomerService>().AddAsync(new Customer { Code = "C1", Name = "Mercado" });
			var first = await documents.SaveDocumentAsync(md.Receipt(Day, md.Open, md.Allocation(30, md.Warehouse1, "L1")));
			var toWarehouse2 = md.Receipt(Day.AddDays(1), md.Open, md.Allocation(10, md.Warehouse2, "L2"));
			// Setting the receipt's destination to warehouse 2 and adding a customer lets the
			// lookups below tell the two documents apart.
			toWarehouse2.DestinationLocation = md.Warehouse2;
			toWarehouse2.Customer = customer;
			var second = await documents.SaveDocumentAsync(toWarehouse2);

			// The status is given by its code, and the returned document carries the finished
			// status id.
			var finished = await documents.SetDocumentStatusAsync(first.Id!.Value, "finished");
			Assert.Equal(md.Finished.Id, finished.DocumentStatusId);
			var found = (await documents.FindByBarcodeAsync("RM.A000001", ["DocumentStatus", "DocumentLines"]))!;
			Assert.Equal(("finished", 1, 1), (found.DocumentStatus!.Code, found.Number, found.DocumentLines!.Count));

			Guid rm = md.RM.Id!.Value, series = md.Series.Id!.Value;
			Assert.Equal(2, (await documents.GetAllOfType(rm)).Count);
			// The date lookup receives only the date part and finds just the second receipt, which
			// is dated the next day.
			Assert.Equal([second.Id], (await documents.GetAllOfTypeAndDate(rm, Day.AddDays(1).Date)).Select(d => d.Id));
			Assert.Empty(await documents.GetAllOfTypeDateAndDestinationLocation(rm, Day.AddDays(1), md.Warehouse1.Id!.Value));
			Assert.Equal([second.Id], (await documents.GetAllOfTypeDateAndDestinationLocation(rm, Day.AddDays(1), md.Warehouse2.Id!.Value)).Select(d => d.Id));
			Assert.Equal(2, (await documents.GetAllOfTypeSeriesAndSupplier(rm, series, md.Farm.Id)).Count);
			Assert.Equal([second.Id], (await documents.GetAllOfTypeSeriesAndCustomer(rm, series, customer.Id)).Select(d => d.Id));
			Assert.Equal("Mercado", second.CustomerName);

			// Page 2 with one item per page: two documents give two pages, and the second page
			// holds number 2.
			var page = await documents.GetPaginatedOfTypeAndSeriesAsync(rm, series, 2, 1);
			Assert.Equal((2, 2, 2), (page.TotalItems, page.TotalPages, page.Items.Single().Number));
			Assert.Equal((1, 2), ((await documents.GetFirstAsync(rm, series))!.Number, (await documents.GetLastAsync(rm, series))!.Number));
			// Number 2 comes next after number 1, and nothing comes before number 1.
			Assert.Equal(second.Id, (await documents.GetNextAsync(rm, series, first.Id!.Value))!.Id);
			Assert.Null(await documents.GetPreviousAsync(rm, series, first.Id!.Value));
			// The last date comes back with its time, 08:30 on the 11th.
			Assert.Equal(Day.AddDays(1), await documents.GetLastDateAsync(rm, series));
		}
	}
}
