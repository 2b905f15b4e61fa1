/*
 * Covers packaging in the document, pack-spec and packaging-material services. Packaging
 * allocations on a finished receipt are saved with base quantities and move packaging stock by
 * movement type. Pack specs are saved and updated with their levels, materials and products. The
 * packaging material service works out how much of each material a quantity of eggs needs, against
 * stock in a location. The helpers add packaging products and a finished receipt that brings
 * packaging from a supplier's yard.
 */
using Data.Entities.Enums;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

namespace Tests.Data
{
	public class PackagingTests
	{
		private static readonly DateTime Day = new DateTime(2025, 3, 10, 8, 30, 0);

		private static async Task<Product> PackagingAsync(DataServices data, MasterData md, string reference)
		{
			var products = data.Get<IProductService>();
			// Packaging reuses the eggs' product and stock-tracking types and is read back with
			// both navigations included, as MasterData does for eggs.
			var product = await products.AddAsync(new Product { Reference = reference, Name = reference, UOMId = md.Unit.Id, ActivityStatusId = md.ActiveId, ProductTypeId = md.Eggs.ProductTypeId, StockTrackingTypeId = md.Eggs.StockTrackingTypeId });
			return (await products.FindByIdAsync(product.Id!.Value, ["ProductType", "StockTrackingType"]))!;
		}

		// A finished receipt of eggs into warehouse 1 that also brings packaging from the supplier's yard.
		private static async Task<Document> ReceiveAsync(DataServices data, MasterData md, params (Product Product, UOM UOM, double Quantity, StockMovementType? Type)[] packaging)
		{
			// Each call adds another location coded FX, which serves as the packaging's origin.
			var yard = await data.Get<ILocationService>().AddAsync(new Location { Code = "FX", Name = "Fornecedor" });
			// The receipt is finished, so the packaging moves stock as soon as it is saved.
			var receipt = md.Receipt(Day, md.Finished, md.Allocation(30, md.Warehouse1, "L1"));
			receipt.PackagingMaterialAllocations = packaging.Select(p => new PackagingMaterialAllocation
			{
				Product = p.Product, UOM = p.UOM, Quantity = p.Quantity, StockMovementType = p.Type, Lot = new Lot { Code = "CX1" }, OriginLocation = yard, DestinationLocation = md.Warehouse1
			}).ToList();
			return await data.Get<IDocumentService>().SaveDocumentAsync(receipt);
		}

		[Fact]
		public async Task PackagingMaterialAllocationsAreSavedAndMoveStockOfPackaging()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			var box = await PackagingAsync(data, md, "CX");
			// 10 dozen received give a base of 120, and 4 units marked damaged give 4.
			var saved = await ReceiveAsync(data, md, (box, md.Dozen, 10, StockMovementType.IN), (box, md.Unit, 4, StockMovementType.DAMAGED));

			var stored = (await data.Get<IDocumentService>().FindByIdAsync(saved.Id!.Value, ["PackagingMaterialAllocations"]))!.PackagingMaterialAllocations!;
			Assert.Equal([4.0, 120.0], stored.Select(p => p.BaseQuantity).Order());

			// Received boxes are available; damaged ones are kept apart (reserved) at their destination.
			var levels = await data.Get<IInventoryService>().GetStockLevelsAsync(new InventoryFilter { LocationId = md.Warehouse1.Id, ProductId = box.Id });
			// Levels keep the allocation's UOM: the boxes show as 10 DZ rather than 120 units, and
			// the 4 damaged show 0 available.
			Assert.Equal([("DZ", 10.0, 10.0), ("UN", 4.0, 0.0)], levels.Select(l => (l.UOM!.Abbreviation, l.Quantity, l.Available)).Order());

			// A packaging allocation with no movement type is refused.
			var error = await Assert.ThrowsAnyAsync<Exception>(() => ReceiveAsync(data, md, (box, md.Unit, 1, null)));
			Assert.Contains("sem tipo de movimento", error.Message);
		}

		[Fact]
		public async Task PackSpecsAreSavedWithLevelsMaterialsAndProductsAndTellTheMaterialsToPack()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			Product box = await PackagingAsync(data, md, "CX6"), separator = await PackagingAsync(data, md, "SEP"), wrap = await PackagingAsync(data, md, "FILME");
			// Single throws unless exactly one handling unit type is seeded.
			var pallet = (await data.Get<IHandlingUnitTypeService>().GetAllAsync()).Single();
			var packSpecs = data.Get<IPackSpecService>();

			var added = await packSpecs.AddAsync(new PackSpec
			{
				Code = "P180",
				Name = "Palete 180",
				Active = true,
				HandlingUnitType = pallet,
				PackSpecLevels =
				[
					new PackSpecLevel { LevelNumber = 1, PackSpecMaterials = [new PackSpecMaterial { Product = box, Quantity = 6, UOM = md.Unit }] },
					new PackSpecLevel { LevelNumber = 2, PackSpecMaterials = [new PackSpecMaterial { Product = wrap, Quantity = 1, UOM = md.Unit, QuantityPerLayer = 10, SeparatorProduct = separator, SeparatorQuantityPerLayer = 1, SeparatorUOM = md.Unit }] }
				],
				PackSpecProducts = [new PackSpecProduct { Name = "Ovos 180", Product = md.Eggs, Quantity = 180, QuantityUOM = md.Unit, TotalQuantity = 180, TotalQuantityUOM = md.Unit }]
			});
			string[] includes = ["HandlingUnitType", "PackSpecLevels.PackSpecMaterials.Product", "PackSpecLevels.PackSpecMaterials.UOM", "PackSpecLevels.PackSpecMaterials.SeparatorProduct", "PackSpecProducts.Product", "PackSpecProducts.TotalQuantityUOM"];
			var spec = (await packSpecs.FindByIdAsync(added.Id!.Value, includes))!;
			Assert.Equal(pallet.Id, spec.HandlingUnitType!.Id);
			Assert.Equal([("CX6", null), ("FILME", "SEP")], spec.PackSpecLevels!.OrderBy(l => l.LevelNumber).Select(l => (l.PackSpecMaterials!.Single().Product!.Reference, l.PackSpecMaterials!.Single().SeparatorProduct?.Reference)));
			var packSpecProduct = spec.PackSpecProducts!.Single();
			Assert.Equal(("OVO", 180.0), (packSpecProduct.Product!.Reference, packSpecProduct.TotalQuantity));

			// 180 eggs take 30 boxes of 6, 2 separators between layers of 10 boxes and 1 wrap per pallet; 100 boxes are in stock.
			await ReceiveAsync(data, md, (box, md.Unit, 100, StockMovementType.IN));
			// The spec is attached to the product before the request, so the levels and materials
			// loaded above can be reached from it.
			packSpecProduct.PackSpec = spec;
			var materials = await data.Get<IPackagingMaterialService>().GetPackagingMaterialStockAsync(packSpecProduct, 180, md.Warehouse1.Id!.Value);
			// 180 / 6 = 30 boxes; 30 boxes in layers of 10 make 3 layers, so 2 separators; and 1
			// wrap. Only the 100 received boxes are in warehouse 1. Results come in level order,
			// with a level's separator after its material.
			Assert.Equal([("CX6", 30.0, 100.0), ("SEP", 2.0, 0.0), ("FILME", 1.0, 0.0)], materials.Select(m => (m.Product!.Reference, m.RequiredQuantity, m.AvailableQuantity)));

			// Saved again without its second level and with the box quantity changed.
			var level1 = spec.PackSpecLevels!.Single(l => l.LevelNumber == 1);
			level1.PackSpecMaterials!.Single().Quantity = 12;
			// Level 2 is dropped and level 1's box quantity becomes 12; the update removes the
			// missing level, applies the change and keeps the product.
			spec.PackSpecLevels = [level1];
			await packSpecs.UpdateAsync(spec);
			var updated = (await packSpecs.FindByIdAsync(added.Id!.Value, includes))!;
			Assert.Equal((1, 12.0, 1), (updated.PackSpecLevels!.Single().LevelNumber, updated.PackSpecLevels!.Single().PackSpecMaterials!.Single().Quantity, updated.PackSpecProducts!.Count));
		}

		[Fact]
		public async Task PackagingIsCountedInWholePackagesAndCanGoOnANewPallet()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			Product box = await PackagingAsync(data, md, "CX6"), tray = await PackagingAsync(data, md, "TAB"), wrap = await PackagingAsync(data, md, "FILME");
			// Builds a level holding a single material counted in units.
			PackSpecLevel Level(int number, Product product, double quantity) => new PackSpecLevel { LevelNumber = number, PackSpecMaterials = [new PackSpecMaterial { Product = product, Quantity = quantity, UOM = md.Unit }] };

			// 185 eggs fill 30 boxes of 6 and part of a 31st; 31 boxes take 4 trays of 10; 1 wrap per pallet.
			var packSpecProduct = new PackSpecProduct { TotalQuantityUOM = md.Unit, PackSpec = new PackSpec { PackSpecLevels = [Level(1, box, 6), Level(2, tray, 10), Level(3, wrap, 1)] } };
			var materials = await data.Get<IPackagingMaterialService>().GetPackagingMaterialStockAsync(packSpecProduct, 185, md.Warehouse1.Id!.Value);
			Assert.Equal([31.0, 4.0, 1.0], materials.Select(m => m.RequiredQuantity));

			var yard = await data.Get<ILocationService>().AddAsync(new Location { Code = "FX", Name = "Fornecedor" });
			var receipt = md.Receipt(Day, md.Finished, md.Allocation(30, md.Warehouse1, "L1"));
			receipt.PackagingMaterialAllocations = [new PackagingMaterialAllocation
			{
				// The packaging goes on a new pallet, so the save creates and labels one just as
				// it does for eggs.
				Product = box, UOM = md.Unit, Quantity = 10, StockMovementType = StockMovementType.IN, Lot = new Lot { Code = "CX1" }, OriginLocation = yard, DestinationLocation = md.Warehouse1, DestinationHandlingUnit = new HandlingUnit()
			}];
			var documents = data.Get<IDocumentService>();
			var saved = await documents.SaveDocumentAsync(receipt);
			var stored = (await documents.FindByIdAsync(saved.Id!.Value, ["PackagingMaterialAllocations.DestinationHandlingUnit"]))!.PackagingMaterialAllocations!.Single();
			// The receipt's egg pallet takes counter 0001 at W1 on the 10th and the packaging
			// pallet gets 0002, so eggs and packaging share one counter.
			Assert.Equal("AW12503100002", stored.DestinationHandlingUnit!.LabelCode);
		}
	}
}
