/*
 * Follows egg stock through a receipt and an internal move. At each step it checks how the
 * inventory service reports balances, per-pallet levels, pallets per location, end-date cutoffs
 * and movement history. Stock depends on document status: an open receipt counts only as incoming,
 * and once finished the same receipt counts as on hand.
 */
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

namespace Tests.Data
{
	public class InventoryTests
	{
		private static readonly DateTime Day = new DateTime(2025, 3, 10, 8, 30, 0);

		[Fact]
		public async Task ReceiptsAndTransfersMoveStockByStatus()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			var documents = data.Get<IDocumentService>();
			var inventory = data.Get<IInventoryService>();
			Guid eggs = md.Eggs.Id!.Value, warehouse1 = md.Warehouse1.Id!.Value, warehouse2 = md.Warehouse2.Id!.Value;

			// Open receipt: incoming, not yet on hand.
			var receipt = await documents.SaveDocumentAsync(md.Receipt(Day, md.Open, md.Allocation(20, md.Warehouse1, "L1"), md.Allocation(20, md.Warehouse1, "L1")));
			var balance = await inventory.GetStockBalanceAsync(eggs);
			Assert.Equal((0.0, 40.0), (balance.OnHand, balance.Incoming));
			Assert.Empty(await inventory.GetStockLevelsAsync(new InventoryFilter { ProductId = eggs }));

			// Finishing the receipt moves its 40 eggs from incoming to on hand, one level for each
			// pallet of 20.
			await documents.SetDocumentStatusAsync(receipt.Id!.Value, "finished");
			balance = await inventory.GetStockBalanceAsync(eggs);
			Assert.Equal((40.0, 0.0), (balance.OnHand, balance.Incoming));
			var levels = (await inventory.GetStockLevelsAsync(new InventoryFilter { LocationId = warehouse1 })).OrderBy(l => l.Quantity).ToList();
			Assert.Equal([20.0, 20.0], levels.Select(l => l.Available));
			Assert.All(levels, l => Assert.Equal(("L1", eggs), (l.Lot!.Code, l.Product!.Id!.Value)));

			// A finished internal move of one pallet from warehouse 1 to warehouse 2.
			var pallet = levels[0].HandlingUnit!;
			// The MS move uses the same pallet as both origin and destination handling unit, so
			// the pallet itself moves to warehouse 2.
			await documents.SaveDocumentAsync(new Document
			{
				DocumentType = md.MS,
				DocumentStatus = md.Finished,
				Series = md.Series,
				OriginLocation = md.Warehouse1,
				DestinationLocation = md.Warehouse2,
				Date = Day.AddDays(1),
				DocumentLines =
				[
					new DocumentLine
					{
						Product = md.Eggs, UOM = md.Unit, Quantity = 20,
						DocumentLineAllocations =
						[
							new DocumentLineAllocation
							{
								Product = md.Eggs, UOM = md.Unit, Quantity = 20, LayDate = Day.Date, Lot = levels[0].Lot,
								OriginLocation = md.Warehouse1, OriginHandlingUnit = pallet, DestinationLocation = md.Warehouse2, DestinationHandlingUnit = pallet
							}
						]
					}
				]
			});

			// The non-zero filter tolerates warehouse 1 still listing the emptied pallet at 0;
			// only the other pallet's 20 must remain.
			Assert.Equal([20.0], (await inventory.GetStockLevelsAsync(new InventoryFilter { LocationId = warehouse1 })).Select(l => l.Quantity).Where(q => q != 0));
			var moved = (await inventory.GetStockLevelsAsync(new InventoryFilter { LocationId = warehouse2 })).Single();
			Assert.Equal((20.0, pallet.Id), (moved.Quantity, moved.HandlingUnit!.Id));
			// Up to 08:30 on the 10th warehouse 2 held nothing, because the move is dated the
			// 11th.
			Assert.Empty(await inventory.GetStockLevelsAsync(new InventoryFilter { LocationId = warehouse2, EndDate = Day }));
			// The end date is midnight on the 10th, yet the 08:30 receipt counts and the next
			// day's move does not, so a date-only end covers that whole day: 20 + 20 = 40.
			Assert.Equal(40.0, (await inventory.GetStockLevelsAsync(new InventoryFilter { LocationId = warehouse1, EndDate = Day.Date })).Sum(l => l.Quantity));
			Assert.Equal([pallet.Id], (await inventory.GetHandlingUnitsInLocationAsync(warehouse2)).Select(h => h.Id));
			Assert.Equal([levels[1].HandlingUnit!.Id], (await inventory.GetHandlingUnitsInLocationAsync(warehouse1)).Select(h => h.Id));
			// A move between two stock locations leaves the total on hand at 40.
			Assert.Equal(40.0, (await inventory.GetStockBalanceAsync(eggs)).OnHand);
			Assert.Equal(40.0, (await inventory.GetCurrentStockForProductsAsync([eggs]))[eggs]);

			// History: what enters a location counts positive there, what leaves it negative; identical movements each count.
			// The receipt's origin (none) holds no stock, so it has no entries.
			var history = await inventory.GetStockHistoryAsync(eggs);
			Assert.All(history, m => Assert.NotNull(m.Location));
			// Warehouse 1 shows +20 twice from the receipt's two allocations and −20 from the
			// move.
			Assert.Equal([-20.0, 20.0, 20.0], history.Where(m => m.Location?.Id == warehouse1).Select(m => m.Quantity).Order());
			Assert.Equal([20.0], history.Where(m => m.Location?.Id == warehouse2).Select(m => m.Quantity));
		}
	}
}
