/*
 * Integration tests that drive the client services against the running server. They cover
 * master-data CRUD and lookups, entity change events, saving and finding documents, and changes
 * that travel from one connected client to another. Codes carry a random six-character tag so that
 * tests sharing one server never collide. Events are watched through each TestClient's
 * IEntityEventStore. Because changes from another client arrive asynchronously, those checks poll
 * with Eventually under a lock.
 */
using Shared.Data.Entities;
using Shared.Events;
using Shared.Interfaces;
using Tests.Server;

namespace Tests.Client
{
	[Collection("Client")]
	public class ClientServicesTests
	{
		private readonly ServerProcess _server;
		private readonly int _port;

		public ClientServicesTests(ServerFixture fixture)
		{
			_server = fixture.Server;
			_port = new Uri(_server.Url).Port;
		}

		[Fact]
		public async Task Master_data_round_trips_through_the_client_services()
		{
			await using var client = await TestClient.StartAsync(_port);
			// The tag is the first six hex characters of a new Guid, for example "3f9a1c".
			var tag = Guid.NewGuid().ToString("N")[..6];

			var suppliers = client.Get<ISupplierService>();
			var supplier = await suppliers.AddAsync(new Supplier { Code = "F" + tag, Name = "Quinta", Active = true });
			supplier.Name = "Quinta Nova";
			await suppliers.UpdateAsync(supplier);
			Assert.Equal("Quinta Nova", (await suppliers.FindByCodeAsync("F" + tag))!.Name);
			// The list holds one new supplier and one already saved, and (1, 1) is expected back.
			Assert.Equal((1, 1), await suppliers.SaveManyAsync([new Supplier { Code = "G" + tag, Name = "Aviário", Active = true }, supplier]));
			// DeleteAsync must report true, and the supplier must then be gone from GetAllAsync.
			Assert.True(await suppliers.DeleteAsync(supplier));
			Assert.DoesNotContain(await suppliers.GetAllAsync(), s => s.Id == supplier.Id);

			var vehicle = await client.Get<IVehicleService>().AddAsync(new Vehicle { LicensePlate = "AA-" + tag, Model = "Iveco" });
			Assert.Equal(vehicle.Id, (await client.Get<IVehicleService>().FindByLicensePlateAsync("AA-" + tag)).Id);

			var series = await client.Get<ISeriesService>().AddAsync(new Series { Code = "S" + tag, Name = "Série", Active = true });
			Assert.Equal(series.Id, (await client.Get<ISeriesService>().FindByCodeAsync("S" + tag))!.Id);

			var uoms = client.Get<IUOMService>();
			// A second, non-base unit with factor 180 is added next to the base unit, and the base
			// unit added here is the one expected back.
			await uoms.AddAsync(new UOM { Name = "Caixa", Abbreviation = "CX", Factor = 180 });
			var unit = await uoms.AddAsync(new UOM { Name = "Unidade", Abbreviation = "UN", Factor = 1, IsSystemBaseUnit = true });
			Assert.Equal(unit.Id, (await uoms.GetSystemBaseUnitAsync())!.Id);

			var products = client.Get<IProductService>();
			// Product types are read straight from the hub, and exactly one with code "rawegg"
			// must exist.
			var rawEgg = (await client.ApiClient.Hub.ProductType_GetAllAsync([])).Single(pt => pt.Code == "rawegg");
			var product = await products.AddAsync(new Product { Reference = "P" + tag, Name = "Ovos M", UOMId = unit.Id, ProductTypeId = rawEgg.Id, ActivityStatusId = await ClientTestData.ActivityStatusIdAsync(client, _server) });
			// The include list ["UOM"] makes the lookup bring the unit along, so its abbreviation
			// "UN" can be read.
			Assert.Equal(("Ovos M", "UN"), ((await products.FindByReferenceAsync("P" + tag, ["UOM"])).Name, (await products.FindByIdAsync(product.Id!.Value, ["UOM"]))!.UOM!.Abbreviation));
			// A product that has just been made has no pack-spec products.
			Assert.Empty(await client.Get<IPackSpecProductService>().GetByProductIdAsync(product.Id.Value));

			var handheld = (await client.ApiClient.Hub.TerminalType_GetAllAsync()).Single(tt => tt.Code == "handheld");
			var terminals = client.Get<ITerminalService>();
			var terminal = await terminals.AddAsync(new Terminal { Code = "T" + tag, Name = "Cais 1", Active = true, TerminalTypeId = handheld.Id });
			Assert.Contains(await terminals.GetByTerminalTypeCodeAsync("handheld"), t => t.Id == terminal.Id);
			// The printers are sent as Zebra and HP but compared after sorting, so the order sent
			// does not matter.
			await client.Get<ITerminalPrinterService>().SyncAllAsync(terminal.Id!.Value, ["Zebra", "HP"]);
			Assert.Equal(["HP", "Zebra"], (await client.Get<ITerminalPrinterService>().GetAllAsync()).Where(p => p.TerminalId == terminal.Id).Select(p => p.Name).Order());

			Assert.Contains(await client.Get<ILotTypeService>().GetAllAsync(), lt => lt.Code == "purchased");
		}

		[Fact]
		public async Task Events_carry_the_entity_the_server_saved_and_no_deletion_it_refused()
		{
			await using var client = await TestClient.StartAsync(_port);
			var tag = Guid.NewGuid().ToString("N")[..6];

			// Adds an entity of type T and expects exactly one EntityCreatedEvent whose Entity is
			// the very instance AddAsync returned. It then deletes the original unsaved instance,
			// expects false, and checks that the event count stays at one.
			async Task Check<T>(T unsaved, Func<T, Task<T>> add, Func<T, Task<bool>> delete) where T : BaseDBEntity
			{
				var events = new List<EntityChangedEvent<T>>();
				// The handler is registered for the base EntityChangedEvent<T>, so any kind of
				// change event for T would be counted.
				client.Events.RegisterHandler<EntityChangedEvent<T>>(events.Add);
				var saved = await add(unsaved);
				Assert.Same(saved, Assert.IsType<EntityCreatedEvent<T>>(Assert.Single(events)).Entity);
				Assert.NotNull(saved.Id);
				Assert.False(await delete(unsaved)); // never saved: it has no id
				Assert.Single(events);
			}

			// The same check runs for five entity types, each passing its service's AddAsync and
			// DeleteAsync as method groups.
			await Check(new Location { Code = "L" + tag, Name = "Cais", Active = true }, client.Get<ILocationService>().AddAsync, client.Get<ILocationService>().DeleteAsync);
			await Check(new Customer { Code = "C" + tag, Name = "Mercado", Active = true }, client.Get<ICustomerService>().AddAsync, client.Get<ICustomerService>().DeleteAsync);
			await Check(new Driver { Name = "Motorista", Active = true }, client.Get<IDriverService>().AddAsync, client.Get<IDriverService>().DeleteAsync);
			await Check(new Employee { Code = "E" + tag, Name = "Ana", IsActive = true }, client.Get<IEmployeeService>().AddAsync, client.Get<IEmployeeService>().DeleteAsync);
			await Check(new HandlingUnitType { Code = "H" + tag, Name = "Caixa", Active = true }, client.Get<IHandlingUnitTypeService>().AddAsync, client.Get<IHandlingUnitTypeService>().DeleteAsync);
		}

		[Fact]
		public async Task Documents_round_trip_through_the_client_services()
		{
			await using var client = await TestClient.StartAsync(_port);
			// Fresh master data is made, including two warehouses, so the lookups below find only
			// this test's receipt.
			var data = await ClientTestData.CreateAsync(client, _server);
			var documents = client.Get<IDocumentService>();

			// This receipt has two pallets of 180 and 360, so its single line holds 540.
			var saved = await data.SaveReceiptAsync(client, data.Warehouse1, DateTime.Today.AddHours(9), 180, 360);
			Assert.NotNull(saved.Barcode);

			// The include paths reach down to DestinationHandlingUnit, so each allocation's
			// handling unit is loaded.
			var found = await documents.FindByIdAsync(saved.Id!.Value, ["DocumentLines", "DocumentLines.DocumentLineAllocations", "DocumentLines.DocumentLineAllocations.DestinationHandlingUnit"]);
			var line = Assert.Single(found.DocumentLines!);
			Assert.Equal(540, line.Quantity);
			// Every pallet was given its own new HandlingUnit, so the two allocations point at two
			// distinct units.
			Assert.Equal(2, line.DocumentLineAllocations!.Select(a => a.DestinationHandlingUnit!.Id).Distinct().Count());
			Assert.Equal([saved.Id], (await documents.GetAllOfTypeDateAndDestinationLocation(data.Receipt.Id!.Value, DateTime.Today, data.Warehouse1.Id!.Value)).Select(d => d.Id));
			Assert.Equal(saved.Id, (await documents.FindByBarcodeAsync(saved.Barcode!)).Id);

			// The status is given by code, and the check reads the document back with its status
			// included.
			var finished = await documents.SetDocumentStatusAsync(saved.Id.Value, "finished");
			Assert.Equal("finished", (await documents.FindByIdAsync(finished.Id!.Value, ["DocumentStatus"])).DocumentStatus!.Code);
		}

		[Fact]
		public async Task A_change_made_by_one_client_reaches_the_other_clients_event_store()
		{
			await using var editor = await TestClient.StartAsync(_port);
			// Each StartAsync repoints the static ServiceLocator, so it now serves the viewer and
			// not the editor.
			await using var viewer = await TestClient.StartAsync(_port);
			var created = new List<Supplier>();
			var terminalLists = new List<EntitiesChangedEvent<Terminal>>();
			// The handlers may run off the test thread, so each list is locked both where it is
			// filled and where it is polled.
			viewer.Events.RegisterHandler<EntityCreatedEvent<Supplier>>(e => { lock (created) created.Add(e.Entity); });
			viewer.Events.RegisterHandler<EntitiesChangedEvent<Terminal>>(e => { lock (terminalLists) terminalLists.Add(e); });

			var supplier = await editor.Get<ISupplierService>().AddAsync(new Supplier { Code = "F" + Guid.NewGuid().ToString("N")[..6], Name = "Quinta", Active = true });
			await Eventually.True(() => { lock (created) return created.Any(s => s.Id == supplier.Id); }, "the viewer hears of the new supplier");

			// A terminal connecting refreshes the terminal lists (SelectTerminalDialog listens for EntitiesChangedEvent<Terminal>).
			var handheld = (await editor.ApiClient.Hub.TerminalType_GetAllAsync()).Single(tt => tt.Code == "handheld");
			var terminal = await editor.Get<ITerminalService>().AddAsync(new Terminal { Code = "T" + Guid.NewGuid().ToString("N")[..6], Name = "Cais", Active = true, TerminalTypeId = handheld.Id });
			// Adding the terminal gives the viewer its first terminal-list event.
			await Eventually.True(() => { lock (terminalLists) return terminalLists.Count == 1; }, "the viewer hears of the new terminal");
			// Starting a client with the terminal's id connects it as that terminal, and the
			// viewer expects a second event.
			await using var scanner = await TestClient.StartAsync(_port, terminal.Id);
			await Eventually.True(() => { lock (terminalLists) return terminalLists.Count == 2; }, "the viewer hears the terminal connect");
		}
	}
}
