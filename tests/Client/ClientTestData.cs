/*
 * Builds master data for each test through the client services and the hub. It makes a base unit,
 * a lot-tracked raw-egg product, a series, a supplier and two warehouses, and it reads the RM
 * document type, the "open" status and the "purchased" lot type from the server. SaveReceiptAsync
 * then saves receipts that refer to these objects. Every new code carries a six-character tag so
 * repeated calls on one server do not clash.
 */
using Shared.Data.Entities;
using Shared.Interfaces;
using Tests.Server;

namespace Tests.Client
{
	// Master data for receipts, made through the client services, and receipts (RM) of raw eggs from a farm into a warehouse, on pallets.
	public sealed class ClientTestData
	{
		/// <summary>
		/// The properties are only set in CreateAsync's object initializer; null! only quiets the
		/// nullable warning until then.
		/// </summary>
		public DocumentType Receipt { get; private init; } = null!;
		public DocumentStatus Open { get; private init; } = null!;
		public Series Series { get; private init; } = null!;
		public Supplier Farm { get; private init; } = null!;
		public UOM Unit { get; private init; } = null!;
		public Product Eggs { get; private init; } = null!;
		public LotType Purchased { get; private init; } = null!;
		public Location Warehouse1 { get; private init; } = null!;
		public Location Warehouse2 { get; private init; } = null!;

		public static async Task<Guid> ActivityStatusIdAsync(TestClient client, ServerProcess server)
		{
			// Single throws unless exactly one activity status has the code "active".
			return (await client.ApiClient.Hub.ActivityStatus_GetAllAsync()).Single(a => a.Code == "active").Id!.Value;
		}

		public static async Task<ClientTestData> CreateAsync(TestClient client, ServerProcess server)
		{
			var tag = Guid.NewGuid().ToString("N")[..6];
			var hub = client.ApiClient.Hub;
			var uom = await client.Get<IUOMService>().AddAsync(new UOM { Name = "Unidade " + tag, Abbreviation = "UN", Factor = 1, IsSystemBaseUnit = true });
			// The product is created from ids only, then read back further down with its UOM,
			// ProductType and StockTrackingType included to fill Eggs.
			var product = await client.Get<IProductService>().AddAsync(new Product
			{
				Reference = "OVO-" + tag,
				Name = "Ovo cru " + tag,
				UOMId = uom.Id,
				ActivityStatusId = await ActivityStatusIdAsync(client, server),
				ProductTypeId = (await hub.ProductType_GetAllAsync([])).Single(pt => pt.Code == "rawegg").Id,
				StockTrackingTypeId = (await hub.StockTrackingType_GetAllAsync()).Single(st => st.Code == "lot").Id
			});
			var locations = client.Get<ILocationService>();
			return new ClientTestData
			{
				Receipt = (await client.Get<IDocumentTypeService>().GetAllAsync()).Single(dt => dt.Code == "RM"),
				Open = await client.Get<IDocumentStatusService>().FindByCodeAsync("open"),
				Series = await client.Get<ISeriesService>().AddAsync(new Series { Code = "S" + tag, Name = "Série " + tag, Active = true }),
				Farm = await client.Get<ISupplierService>().AddAsync(new Supplier { Code = "F" + tag, Name = "Quinta " + tag, Active = true }),
				Unit = uom,
				Eggs = (await client.Get<IProductService>().FindByIdAsync(product.Id!.Value, ["UOM", "ProductType", "StockTrackingType"]))!,
				Purchased = (await client.Get<ILotTypeService>().GetAllAsync()).Single(lt => lt.Code == "purchased"),
				Warehouse1 = await locations.AddAsync(new Location { Code = "A" + tag, Name = "Armazém A", Active = true }),
				Warehouse2 = await locations.AddAsync(new Location { Code = "B" + tag, Name = "Armazém B", Active = true })
			};
		}

		// A receipt of one line of eggs, one allocation per pallet (each a new handling unit) of the given quantities.
		public async Task<Document> SaveReceiptAsync(TestClient client, Location warehouse, DateTime date, params double[] palletQuantities)
		{
			// Makes one allocation per quantity, each with a new handling unit and its own lot
			// numbered by index. For example, quantities 90 and 90 give lots L<yyMMdd>-0 and
			// L<yyMMdd>-1, both with the lay date cut to midnight.
			var allocations = palletQuantities.Select((quantity, i) => new DocumentLineAllocation
			{
				Product = Eggs,
				Quantity = quantity,
				UOM = Unit,
				DestinationLocation = warehouse,
				DestinationHandlingUnit = new HandlingUnit(),
				LayDate = date.Date,
				Lot = new Lot { Code = $"L{date:yyMMdd}-{i}", LotType = Purchased, Series = Series, Product = Eggs, EggProducerCode = "PT-123", LayDate = date.Date }
			}).ToList();

			// The single line's quantity is the sum of the pallets, so 180 and 360 give 540;
			// related rows are passed as entity objects, not ids.
			return await client.Get<IDocumentService>().SaveDocumentAsync(new Document
			{
				DocumentType = Receipt,
				DocumentStatus = Open,
				Series = Series,
				Supplier = Farm,
				DestinationLocation = warehouse,
				Date = date,
				DocumentLines =
				[
					new DocumentLine { Product = Eggs, UOM = Unit, Quantity = palletQuantities.Sum(), DocumentLineAllocations = allocations }
				]
			});
		}
	}
}
