/*
 * Builds one separate set of reference data per test through the client's services and hub. Every
 * code and name carries the random Tag, so tests that share one server add distinct rows.
 * CreateAsync must run first. It looks up seeded rows by code (the stock location type, rawegg,
 * purchased, lot, handheld, and all document types and statuses), adds the rest, and fills every
 * property. SaveDocumentAsync then saves one-line documents from those properties, and
 * AddPrinterTerminalAsync adds a second terminal of type printServer.
 */
using Shared.Data.Entities;
using Shared.Interfaces;
using Tests.Client;
using Tests.Server;

namespace Tests.ScanTerminal
{
	// What a scan terminal works with, made through the client services: a handheld terminal with its series, two stock-holding
	// warehouses of one site and one of another, a supplier of raw eggs with its laying house, and two egg products it sells,
	// one known by its GTIN, one by the supplier's reference.
	public sealed class ScanTerminalData
	{
		public const string Gtin = "09506000134352";

		/// <summary>
		/// Six hex digits of a fresh GUID, fixed for the instance; every code, name, reference and
		/// producer code built here appends it.
		/// </summary>
		public string Tag { get; } = Guid.NewGuid().ToString("N")[..6];
		public Terminal Terminal { get; private set; } = null!;
		public Series Series { get; private set; } = null!;
		public UOM Unit { get; private set; } = null!;
		public LotType Purchased { get; private set; } = null!;
		public Product Eggs { get; private set; } = null!;
		public Product LargeEggs { get; private set; } = null!;
		public Supplier Supplier { get; private set; } = null!;
		public Location WarehouseA { get; private set; } = null!;
		public Location WarehouseB { get; private set; } = null!;
		public Location OtherSiteWarehouse { get; private set; } = null!;
		public Driver Driver { get; private set; } = null!;
		public Vehicle Vehicle { get; private set; } = null!;
		/// <summary>
		/// Keyed by Code. ToDictionary throws if two rows share a code, and SaveDocumentAsync looks
		/// types and statuses up here by the codes tests pass.
		/// </summary>
		public Dictionary<string, DocumentType> Types { get; private set; } = null!;
		public Dictionary<string, DocumentStatus> Statuses { get; private set; } = null!;

		/// <summary>
		/// Derived from Tag: a Tag of "a1b2c3" gives "REF-a1b2c3" and "PT-a1b2c3". LargeEggs'
		/// supplier link uses the first; the laying house and every lot use the second.
		/// </summary>
		public string SupplierReference => "REF-" + Tag;
		public string ProducerCode => "PT-" + Tag;

		public static async Task<ScanTerminalData> CreateAsync(TestClient client, ServerProcess server)
		{
			var data = new ScanTerminalData();
			var tag = data.Tag;
			var hub = client.ApiClient.Hub;

			// Single fails the setup unless exactly one location type holds stock. All three
			// warehouses take that type; the two sites are added without one and only serve as
			// parents, WarehouseA and WarehouseB under one, OtherSiteWarehouse under the other.
			var stockType = (await hub.LocationType_GetAllAsync()).Single(t => t.HasStock);

			var locations = client.Get<ILocationService>();
			var site = await locations.AddAsync(new Location { Code = "S" + tag, Name = "Sede " + tag, Active = true });
			var otherSite = await locations.AddAsync(new Location { Code = "O" + tag, Name = "Quinta " + tag, Active = true });
			data.WarehouseA = await locations.AddAsync(new Location { Code = "A" + tag, Name = "Armazém A " + tag, Active = true, ParentId = site.Id, TypeId = stockType.Id });
			data.WarehouseB = await locations.AddAsync(new Location { Code = "B" + tag, Name = "Armazém B " + tag, Active = true, ParentId = site.Id, TypeId = stockType.Id });
			data.OtherSiteWarehouse = await locations.AddAsync(new Location { Code = "C" + tag, Name = "Armazém C " + tag, Active = true, ParentId = otherSite.Id, TypeId = stockType.Id });

			// Seeded rows are found by code, not id; each Single throws if the code is missing or
			// repeated.
			var rawEgg = (await hub.ProductType_GetAllAsync([])).Single(pt => pt.Code == "rawegg");
			data.Series = await client.Get<ISeriesService>().AddAsync(new Series { Code = "S" + tag, Name = "Série " + tag, Active = true });
			data.Unit = await client.Get<IUOMService>().AddAsync(new UOM { Name = "Unidade " + tag, Abbreviation = "UN", Factor = 1 });
			data.Purchased = (await client.Get<ILotTypeService>().GetAllAsync()).Single(lt => lt.Code == "purchased");
			// The supplier gets one laying house with ProducerCode and is linked to the rawegg
			// product type, the type both products take.
			data.Supplier = await client.Get<ISupplierService>().AddAsync(new Supplier
			{
				Code = "F" + tag,
				Name = "Aviário " + tag,
				Active = true,
				SupplierLayingHouses = [new SupplierLayingHouse { EggProducerCode = data.ProducerCode }],
				SupplierProductTypes = [new SupplierProductType { ProductTypeId = rawEgg.Id }]
			});

			var lot = (await hub.StockTrackingType_GetAllAsync()).Single(st => st.Code == "lot");
			var products = client.Get<IProductService>();
			var active = await ClientTestData.ActivityStatusIdAsync(client, server);
			// Adds one lot-tracked rawegg product with the given supplier link, then reads it back
			// by id with UOM, ProductType and StockTrackingType included, so callers get those
			// navigations filled. Reference is the name's first letter plus Tag, e.g. "Ovos M"
			// gives "O" + Tag.
			async Task<Product> AddProductAsync(string name, ProductSupplier productSupplier)
			{
				var product = await products.AddAsync(new Product
				{
					Reference = name[..1] + tag,
					Name = name + " " + tag,
					UOMId = data.Unit.Id,
					ActivityStatusId = active,
					ProductTypeId = rawEgg.Id,
					StockTrackingTypeId = lot.Id,
					ProductSuppliers = [productSupplier]
				});
				return (await products.FindByIdAsync(product.Id!.Value, ["UOM", "ProductType", "StockTrackingType"]))!;
			}
			// Eggs is reached through the Gtin constant, LargeEggs through SupplierReference; both
			// need Supplier and Unit, which are set above.
			data.Eggs = await AddProductAsync("Ovos M", new ProductSupplier { SupplierId = data.Supplier.Id, GTIN = Gtin });
			data.LargeEggs = await AddProductAsync("Ovos L", new ProductSupplier { SupplierId = data.Supplier.Id, SupplierReference = data.SupplierReference });

			data.Driver = await hub.Driver_AddAsync(new Driver { Name = "Motorista " + tag, Active = true });
			data.Vehicle = await client.Get<IVehicleService>().AddAsync(new Vehicle { Model = "Iveco " + tag, LicensePlate = "AA-" + tag });

			var handheld = (await hub.TerminalType_GetAllAsync()).Single(tt => tt.Code == "handheld");
			// The terminal shares Series with every document SaveDocumentAsync saves.
			data.Terminal = await client.Get<ITerminalService>().AddAsync(new Terminal { Code = "T" + tag, Name = "Cais " + tag, Active = true, TerminalTypeId = handheld.Id, SeriesId = data.Series.Id });

			data.Types = (await client.Get<IDocumentTypeService>().GetAllAsync()).ToDictionary(dt => dt.Code!);
			data.Statuses = (await client.Get<IDocumentStatusService>().GetAllAsync()).ToDictionary(ds => ds.Code!);
			return data;
		}

		// The office terminal that prints what scan terminals ask for.
		public async Task<Terminal> AddPrinterTerminalAsync(TestClient client)
		{
			// Single throws unless exactly one terminal type has code printServer. The new
			// terminal gets code "P" + Tag and no series.
			var printServer = (await client.ApiClient.Hub.TerminalType_GetAllAsync()).Single(tt => tt.Code == "printServer");
			return await client.Get<ITerminalService>().AddAsync(new Terminal { Code = "P" + Tag, Name = "Escritório", Active = true, TerminalTypeId = printServer.Id });
		}

		// A document of eggs, one line of one lot (on a new pallet when it comes in from the supplier).
		public async Task<Document> SaveDocumentAsync(TestClient client, string type, string status, Location? origin, Location destination, double quantity = 180)
		{
			// Only "RM" documents get the supplier and a new handling unit on the allocation, and
			// only "GT" documents get the driver and vehicle. Any other code, such as "MS", gets
			// neither.
			var receipt = type == "RM";
			var transport = type == "GT";
			return await client.Get<IDocumentService>().SaveDocumentAsync(new Document
			{
				DocumentType = Types[type],
				DocumentStatus = Statuses[status],
				Series = Series,
				Date = DateTime.Today,
				Supplier = receipt ? Supplier : null,
				OriginLocation = origin,
				DestinationLocation = destination,
				Driver = transport ? Driver : null,
				Vehicle = transport ? Vehicle : null,
				DocumentLines =
				[
					new DocumentLine
					{
						// One line and one allocation, both for Eggs in Unit with the same
						// quantity (180 by default); the allocation repeats the document's origin
						// and destination.
						Product = Eggs,
						UOM = Unit,
						Quantity = quantity,
						DocumentLineAllocations =
						[
							new DocumentLineAllocation
							{
								// Each call makes a new Lot object with code "L" + Tag, laid today
								// by ProducerCode, so all documents of one data set name the same
								// lot code.
								Product = Eggs,
								UOM = Unit,
								Quantity = quantity,
								OriginLocation = origin,
								DestinationLocation = destination,
								DestinationHandlingUnit = receipt ? new HandlingUnit() : null,
								LayDate = DateTime.Today,
								Lot = new Lot { Code = "L" + Tag, LotType = Purchased, Series = Series, Product = Eggs, EggProducerCode = ProducerCode, LayDate = DateTime.Today }
							}
						]
					}
				]
			});
		}
	}
}
