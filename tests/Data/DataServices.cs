/*
 * Builds the Server's service collection through ServiceConfiguration and replaces its
 * AppDbContext registration with one bound to an open in-memory SQLite connection. Every service
 * is resolved from a single scope of a scope-validating provider, so the services a test gets
 * share that scope's instances. The schema is created once in the constructor, before any test
 * code runs. MasterData uses those services to add the rows a receipt needs and to fetch seeded
 * reference rows, and its Allocation and Receipt helpers build documents that are not yet saved.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Server.Infrastructure;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.DB.Services;
using Shared.Interfaces;

namespace Tests.Data
{
	// The Server's data services as ServiceConfiguration wires them, with the AppDbContext on an in-memory SQLite database
	// (kept open) whose schema is created from the model, as the Server does for SQLite. Services come from one scope.
	public sealed class DataServices : IDisposable
	{
		/// <summary>
		/// An in-memory SQLite database lives only while a connection to it is open, so this
		/// connection is opened first, handed to the context and closed last in Dispose.
		/// </summary>
		private readonly SqliteConnection _connection = new SqliteConnection("Data Source=:memory:");
		private readonly ServiceProvider _provider;
		private readonly IServiceScope _scope;

		public DataServices()
		{
			_connection.Open();
			var services = new ServiceCollection();
			ServiceConfiguration.ConfigureServices(services);
			// The accumulated option configurations and the built options are both removed after
			// ServiceConfiguration has run; if either stayed, the Server's own provider setup
			// would still be applied to the context alongside the SQLite one.
			services.RemoveAll<IDbContextOptionsConfiguration<AppDbContext>>();
			services.RemoveAll<DbContextOptions<AppDbContext>>();
			services.AddDbContext<AppDbContext>(options => options.UseSqlite(_connection, b => b.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery)));
			// With ValidateScopes, resolving a scoped service such as the context from the root
			// provider throws, so services must come through the scope below.
			_provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateScopes = true });
			// AddDbContext registers the context as scoped, so every service resolved from this
			// one scope works on the same context and its tracked entities.
			_scope = _provider.CreateScope();
			Get<AppDbContext>().Database.EnsureCreated();
		}

		public T Get<T>() where T : notnull => _scope.ServiceProvider.GetRequiredService<T>();

		public void Dispose()
		{
			// Disposal runs in reverse order of creation: the scoped context goes before the
			// provider, and the connection, whose closing drops the database, goes last.
			_scope.Dispose();
			_provider.Dispose();
			_connection.Dispose();
		}
	}

	// Master data for receipts of raw eggs (RM) into stock locations, made through the services; reference rows are the seeded ones.
	public sealed class MasterData
	{
		public required DocumentType RM, MS;
		public required DocumentStatus Open, Finished;
		public required LotType Purchased;
		public required Series Series;
		public required UOM Unit, Dozen;
		public required Guid ActiveId;
		public required Location Warehouse1, Warehouse2;
		public required Supplier Farm;
		public required Product Eggs;

		public static async Task<MasterData> CreateAsync(DataServices data)
		{
			var uoms = data.Get<IUOMService>();
			var unit = await uoms.AddAsync(new UOM { Name = "Unidade", Abbreviation = "UN", Factor = 1, IsSystemBaseUnit = true });
			// The activity status is added through the concrete ActivityStatusService, cast from
			// the interface, and the cast throws if that registration resolves to another type.
			var active = await ((ActivityStatusService)data.Get<IActivityStatusService>()).AddAsync(new ActivityStatus { Code = "active", Description = "Ativo" });
			// Single throws unless exactly one seeded location type has stock, and both warehouses
			// get that type.
			var stockType = (await data.Get<ILocationTypeService>().GetAllAsync()).Single(t => t.HasStock);
			var locations = data.Get<ILocationService>();
			var products = data.Get<IProductService>();
			var eggs = await products.AddAsync(new Product
			{
				Reference = "OVO", Name = "Ovo cru", UOMId = unit.Id, ActivityStatusId = active.Id,
				ProductTypeId = (await data.Get<IProductTypeService>().GetAllAsync()).Single(pt => pt.Code == "rawegg").Id,
				StockTrackingTypeId = (await data.Get<IStockTrackingTypeService>().GetAllAsync()).Single(st => st.Code == "lot").Id
			});
			var types = await data.Get<IDocumentTypeService>().GetAllAsync();
			var statuses = data.Get<IDocumentStatusService>();

			// Eggs is read back with its UOM, ProductType and StockTrackingType included, so
			// allocations built from it carry those navigations.
			return new MasterData
			{
				RM = types.Single(t => t.Code == "RM"),
				MS = types.Single(t => t.Code == "MS"),
				Open = (await statuses.FindByCodeAsync("open"))!,
				Finished = (await statuses.FindByCodeAsync("finished"))!,
				Purchased = (await data.Get<ILotTypeService>().GetAllAsync()).Single(lt => lt.Code == "purchased"),
				Series = await data.Get<ISeriesService>().AddAsync(new Series { Code = "A", Name = "Série A", Active = true }),
				Unit = unit,
				Dozen = await uoms.AddAsync(new UOM { Name = "Dúzia", Abbreviation = "DZ", Factor = 12 }),
				ActiveId = active.Id!.Value,
				Warehouse1 = await locations.AddAsync(new Location { Code = "W1", Name = "Armazém 1", TypeId = stockType.Id, Active = true }),
				Warehouse2 = await locations.AddAsync(new Location { Code = "W2", Name = "Armazém 2", TypeId = stockType.Id, Active = true }),
				Farm = await data.Get<ISupplierService>().AddAsync(new Supplier { Code = "F1", Name = "Quinta", Active = true }),
				Eggs = (await products.FindByIdAsync(eggs.Id!.Value, ["UOM", "ProductType", "StockTrackingType"]))!
			};
		}

		// An allocation of eggs of a new (or existing) lot into a location, on a new pallet unless one is given.
		public DocumentLineAllocation Allocation(double quantity, Location destination, string lotCode, HandlingUnit? pallet = null) => new DocumentLineAllocation
		{
			Product = Eggs,
			UOM = Unit,
			Quantity = quantity,
			DestinationLocation = destination,
			DestinationHandlingUnit = pallet ?? new HandlingUnit(),
			LayDate = new DateTime(2025, 3, 1),
			Lot = new Lot { Code = lotCode, LotType = Purchased, Series = Series, Product = Eggs, EggProducerCode = "0PT1234" }
		};

		/// <summary>
		/// The single line's quantity is the sum of its allocations, for example 30 and 20 give 50,
		/// because the document service refuses a line whose quantity differs. Each Allocation call
		/// makes a new Lot object, even when a lot code is repeated.
		/// </summary>
		public Document Receipt(DateTime date, DocumentStatus status, params DocumentLineAllocation[] allocations) => new Document
		{
			DocumentType = RM,
			DocumentStatus = status,
			Series = Series,
			Supplier = Farm,
			DestinationLocation = Warehouse1,
			Date = date,
			DocumentLines = [new DocumentLine { Product = Eggs, UOM = Unit, Quantity = allocations.Sum(a => a.Quantity), DocumentLineAllocations = allocations.ToList() }]
		};
	}
}
