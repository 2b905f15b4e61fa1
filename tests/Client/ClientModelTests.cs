/*
 * Checks client models that wrap entities, with no server involved. The tests show that clearing a
 * model's collections, or adding to a model built without an entity, changes the wrapped entity's
 * lists. They also show that HasChanges ignores selection and can be reset. Assigning a Lot to an
 * allocation model must update LotId and OriginName and notify OriginName.
 */
using Shared.Client.Models;
using Shared.Data.Entities;

namespace Tests.Client
{
	// The client models on plain entities: what is done to a model must reach the entity that gets saved.
	public class ClientModelTests
	{
		[Fact]
		public void Clearing_a_models_collection_clears_its_entitys_list()
		{
			// Each collection starts with one item: one line holding one allocation, and one
			// packaging allocation.
			var document = new Document { DocumentLines = [new DocumentLine { DocumentLineAllocations = [new DocumentLineAllocation()] }], PackagingMaterialAllocations = [new PackagingMaterialAllocation()] };
			var documentModel = new DocumentModel(document);
			// The entity line is held here so its allocation list can still be checked after the
			// line is removed from the document.
			var line = document.DocumentLines[0];
			// Inner collections are cleared before their owners, while the nested model is still
			// reachable through its parent model.
			documentModel.DocumentLines[0].DocumentLineAllocations.Clear();
			documentModel.DocumentLines.Clear();
			documentModel.PackagingMaterialAllocations.Clear();
			// The tuple reads the line's allocations, the document's lines and the document's
			// packaging allocations, all expected empty.
			Assert.Equal((0, 0, 0), (line.DocumentLineAllocations!.Count, document.DocumentLines.Count, document.PackagingMaterialAllocations.Count));

			var level = new PackSpecLevel { PackSpecMaterials = [new PackSpecMaterial()] };
			var packSpec = new PackSpec { PackSpecLevels = [level], PackSpecProducts = [new PackSpecProduct()] };
			var packSpecModel = new PackSpecModel(packSpec);
			packSpecModel.PackSpecLevels[0].PackSpecMaterials.Clear();
			packSpecModel.PackSpecLevels.Clear();
			packSpecModel.PackSpecProducts.Clear();
			Assert.Equal((0, 0, 0), (level.PackSpecMaterials.Count, packSpec.PackSpecLevels.Count, packSpec.PackSpecProducts.Count));

			var template = new TerminalTemplate { TerminalTemplateScreens = [new TerminalTemplateScreen()] };
			new TerminalTemplateModel(template).TerminalTemplateScreens.Clear();
			var bom = new BOM { Lines = [new BOMLine()] };
			new BOMModel(bom).Lines.Clear();
			Assert.Equal((0, 0), (template.TerminalTemplateScreens.Count, bom.Lines.Count));

			var supplier = new Supplier { SupplierLayingHouses = [new SupplierLayingHouse()], SupplierProductTypes = [new SupplierProductType()] };
			var supplierModel = new SupplierModel(supplier);
			supplierModel.SupplierLayingHouses.Clear();
			supplierModel.SupplierProductTypes.Clear();
			// A location's Children are themselves Location entities, so one level of nesting is
			// enough here.
			var location = new Location { Children = [new Location()], Terminals = [new Terminal()] };
			var locationModel = new LocationModel(location);
			locationModel.Children.Clear();
			locationModel.Terminals.Clear();
			Assert.Equal((0, 0, 0, 0), (supplier.SupplierLayingHouses.Count, supplier.SupplierProductTypes.Count, location.Children.Count, location.Terminals.Count));

			var product = new Product { BOMs = [new BOM()], ProductSuppliers = [new ProductSupplier()], ProductHandlingUnitTypeMappings = [new ProductHandlingUnitTypeMapping()], PackSpecProducts = [new PackSpecProduct()] };
			var productModel = new ProductModel(product);
			productModel.BOMs.Clear();
			productModel.ProductSuppliers.Clear();
			productModel.ProductHandlingUnitTypeMappings.Clear();
			productModel.PackSpecProducts.Clear();
			Assert.Equal((0, 0, 0, 0), (product.BOMs.Count, product.ProductSuppliers.Count, product.ProductHandlingUnitTypeMappings.Count, product.PackSpecProducts.Count));
		}

		[Fact]
		public void Items_added_to_a_model_made_without_an_entity_reach_its_new_entity()
		{
			// These models start without an entity, so the Get methods below must build entities
			// that hold the items added.
			var supplier = new SupplierModel();
			supplier.SupplierLayingHouses.Add(new SupplierLayingHouseModel());
			// SupplierProductTypes takes a plain entity, while SupplierLayingHouses and
			// TerminalTemplateScreens take models.
			supplier.SupplierProductTypes.Add(new SupplierProductType());
			var template = new TerminalTemplateModel();
			template.TerminalTemplateScreens.Add(new TerminalTemplateScreenModel());

			Assert.Single(supplier.GetSupplier().SupplierLayingHouses!);
			Assert.Single(supplier.GetSupplier().SupplierProductTypes!);
			Assert.Single(template.GetTerminalTemplate().TerminalTemplateScreens!);
		}

		[Fact]
		public void A_saved_document_model_can_be_marked_unchanged_and_selecting_it_is_no_change()
		{
			var document = new DocumentModel(new Document());
			// Only IsSelected is set, and HasChanges must stay false.
			document.IsSelected = true;
			Assert.False(document.HasChanges);

			// Changing a data property sets HasChanges, and assigning false clears it again, as a
			// caller does after saving.
			document.Number = 7;
			Assert.True(document.HasChanges);
			document.HasChanges = false;
			Assert.False(document.HasChanges);
		}

		[Fact]
		public void Assigning_a_lot_to_an_allocation_sets_its_lot_id_and_origin_name()
		{
			var lot = new Lot { Id = Guid.NewGuid(), Code = "L1" };
			// OriginLocation is set before Lot so that OriginName can join the location name to
			// the lot code.
			var allocation = new DocumentLineAllocationModel { OriginLocation = new Location { Name = "Armazém" } };
			var changed = new List<string?>();
			allocation.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
			allocation.Lot = lot;
			// OriginName is the location name, " - ", then the lot code, for example "Armazém" and
			// "L1" give "Armazém - L1".
			Assert.Equal((lot.Id, "Armazém - L1"), (allocation.LotId, allocation.OriginName));
			Assert.Contains(nameof(allocation.OriginName), changed);

			var packaging = new PackagingMaterialAllocationModel { Lot = lot };
			Assert.Equal(lot.Id, packaging.LotId);
			// Setting Lot back to null must also clear LotId.
			packaging.Lot = null;
			Assert.Null(packaging.LotId);
		}
	}
}
