/*
 * Checks behaviour shared by the master-data services on a fresh database for each test. This
 * covers adding, finding with includes, searching, paging with last-page requests, ordering,
 * first/last/next/previous navigation, updates that keep the creation date, soft deletion, and
 * sync that keeps only newer copies. It also checks filters on products, suppliers and locations,
 * the lookups each service offers by code, barcode or PIN, and login by password or PIN code.
 */
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Services;
using Shared.Interfaces;
using Shared.Util;

namespace Tests.Data
{
	public class MasterDataTests
	{
		[Fact]
		public async Task CustomersAreKeptFoundPagedAndSoftDeleted()
		{
			using var data = new DataServices();
			var customers = data.Get<ICustomerService>();
			// CountryService is resolved as its concrete type, so it must be registered under that
			// type.
			var portugal = await data.Get<CountryService>().AddAsync(new Country { Iso2 = "PT", Name = "Portugal" });
			var alfa = await customers.AddAsync(new Customer { Code = "C1", Name = "Alfa", City = "Lisboa", CountryId = portugal.Id });
			var bravo = await customers.AddAsync(new Customer { Code = "C2", Name = "Bravo", City = "Porto" });
			var charlie = await customers.AddAsync(new Customer { Code = "C3", Name = "Charlie", City = "PORTO" });

			Assert.Equal("PT", (await customers.FindByIdAsync(alfa.Id!.Value, ["Country"]))!.Country!.Iso2);

			// The search "porto" matches both Porto and PORTO, so case is ignored; page 1 of size
			// 1 gives 2 items over 2 pages, with Bravo first.
			var page = await customers.GetPaginatedAsync(1, 1, "porto");
			Assert.Equal((2, 2, "Bravo"), (page.TotalItems, page.TotalPages, page.Items.Single().Name));
			// Page -1 asks for the last page; the result reports it as page 2 and holds Charlie.
			var last = await customers.GetPaginatedAsync(-1, 1, "porto");
			Assert.Equal((2, "Charlie"), (last.CurrentPage, last.Items.Single().Name));
			var byNameDescending = new List<OrderCriterion<Customer>> { new(c => c.Name!, SortDirection.Descending) };
			// The order criterion replaces the default order and sorts names descending.
			Assert.Equal(["Charlie", "Bravo", "Alfa"], (await customers.GetPaginated2Async(1, 10, null, byNameDescending)).Items.Select(c => c.Name));

			// With no criteria the navigation runs Alfa, Bravo, Charlie, so nothing comes before
			// Alfa.
			Assert.Equal(("Alfa", "Charlie", "Bravo"), ((await customers.GetFirstAsync())!.Name, (await customers.GetLastAsync())!.Name, (await customers.GetNextAsync(alfa.Id!.Value))!.Name));
			Assert.Null(await customers.GetPreviousAsync(alfa.Id!.Value));
			// Under the descending order, the row before Bravo is Charlie.
			Assert.Equal("Charlie", (await customers.GetPreviousAsync(bravo.Id!.Value, byNameDescending))!.Name);

			var since = DateTime.Now;
			// The pause puts the update's time strictly after since, so the updated-since query
			// can tell it apart from the adds.
			await Task.Delay(20);
			// A copy as a client sends it, without its dates: the stored creation date stays.
			await customers.UpdateAsync(new Customer { Id = bravo.Id, Code = "C2", Name = "Bravo", City = "Braga" });
			Assert.Equal(["Bravo"], (await customers.GetUpdatedSinceAsync(since)).Select(c => c.Name));
			var stored = (await customers.FindByIdAsync(bravo.Id!.Value))!;
			// The copy sent for the update had no CreatedAt, yet the stored value still equals the
			// one returned when Bravo was added.
			Assert.Equal(("Braga", bravo.CreatedAt), (stored.City, stored.CreatedAt));

			// Saving an existing row and a new row together returns 1 in each part of the pair.
			Assert.Equal((1, 1), await customers.SaveManyAsync([stored, new Customer { Code = "C4", Name = "Delta" }]));

			// Delete is soft: the row drops out of finds and default lists but still appears,
			// flagged, when deleted rows are requested, including in the updated-since list.
			Assert.True(await customers.DeleteAsync(charlie));
			Assert.Null(await customers.FindByIdAsync(charlie.Id!.Value));
			Assert.Equal(3, (await customers.GetAllAsync()).Count);
			Assert.True((await customers.GetAllAsync(includeDeleted: true)).Single(c => c.Id == charlie.Id).IsDeleted);
			Assert.Contains(await customers.GetUpdatedSinceAsync(since, includeDeleted: true), c => c.Id == charlie.Id);
		}

		[Fact]
		public async Task SyncManyAddsNewRowsWithTheirIdsAndKeepsOnlyNewerCopies()
		{
			using var data = new DataServices();
			var handlingUnits = data.Get<IHandlingUnitService>();
			Guid first = Guid.NewGuid(), second = Guid.NewGuid();

			// The caller's id is kept, so later syncs can match the row.
			await handlingUnits.SyncManyAsync([new HandlingUnit { Id = first, LabelCode = "P1" }]);
			// The first copy is dated an hour back, older than the stored row, so it is ignored;
			// the second id is new, so that copy is added.
			await handlingUnits.SyncManyAsync(
			[
				new HandlingUnit { Id = first, LabelCode = "OLD", UpdatedAt = DateTime.Now.AddHours(-1) },
				new HandlingUnit { Id = second, LabelCode = "P2" }
			]);
			Assert.Equal(["P1", "P2"], (await handlingUnits.GetByIdsAsync([first, second])).Select(h => h.LabelCode).Order());

			// This copy is dated a minute ahead, so it is newer and replaces P1, and the old label
			// is no longer found.
			await handlingUnits.SyncManyAsync([new HandlingUnit { Id = first, LabelCode = "NEW", UpdatedAt = DateTime.Now.AddMinutes(1) }]);
			Assert.Equal("NEW", (await handlingUnits.FindByLabelCodeAsync("NEW"))!.LabelCode);
			Assert.Null(await handlingUnits.FindByLabelCodeAsync("P1"));

			// Copies keep the dates they were edited at, so each later edit from another terminal still counts as newer.
			var third = Guid.NewGuid();
			// The row is stored at −3h, then the −2h and −1h copies each beat the stored date; if
			// the save stamped its own time, the later copies would count as older.
			foreach (var (label, hoursAgo) in new[] { ("P3", 3), ("P3B", 2), ("P3C", 1) })
				await handlingUnits.SyncManyAsync([new HandlingUnit { Id = third, LabelCode = label, CreatedAt = DateTime.Now.AddHours(-3), UpdatedAt = DateTime.Now.AddHours(-hoursAgo) }]);
			Assert.Equal(["P3C"], (await handlingUnits.GetByIdsAsync([third])).Select(h => h.LabelCode));
		}

		[Fact]
		public async Task PagesCountOnlyTheFilteredRowsAndFailedQueriesThrow()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			var products = data.Get<IProductService>();
			// A product with one BOM, set against the seeded-type eggs, which have none.
			await products.AddAsync(new Product { Reference = "OVO12", UOMId = md.Unit.Id, ActivityStatusId = md.ActiveId, ProductTypeId = md.Eggs.ProductTypeId, BOMs = [new BOM { Name = "Dúzia", ActivityStatusId = md.ActiveId }] });
			var suppliers = data.Get<ISupplierService>();
			await suppliers.AddAsync(new Supplier { Code = "F2", Name = "Antiga", Active = false });
			var locations = data.Get<ILocationService>();
			// A location without a type, so it holds no stock.
			await locations.AddAsync(new Location { Code = "FX", Name = "Fornecedor" });

			var withBom = await products.GetPaginatedAsync(1, 10, null, new ProductFilter { HasBOM = true });
			var withoutBom = await products.GetPaginatedAsync(1, 10, null, new ProductFilter { HasBOM = false });
			Assert.Equal((1, "OVO12", 1, "OVO"), (withBom.TotalItems, withBom.Items.Single().Reference, withoutBom.TotalItems, withoutBom.Items.Single().Reference));
			// Only Quinta is active, so the last page of size 1 is page 1.
			var active = await suppliers.GetPaginatedAsync(-1, 1, null, new SupplierFilter { Active = true });
			Assert.Equal((1, 1, "Quinta"), (active.TotalItems, active.CurrentPage, active.Items.Single().Name));
			// W1 and W2 hold stock and FX does not, giving two pages of one item each, and the
			// last page holds Armazém 2.
			var stock = await locations.GetPaginatedAsync(-1, 1, null, new LocationFilter { HasStock = true });
			Assert.Equal((2, 2, "Armazém 2"), (stock.TotalItems, stock.CurrentPage, stock.Items.Single().Name));

			// An include path that names no navigation makes the query throw; the two services
			// call that parameter includeProperties and includes.
			await Assert.ThrowsAnyAsync<Exception>(() => products.GetPaginatedAsync(1, 10, includeProperties: ["Nothing"]));
			await Assert.ThrowsAnyAsync<Exception>(() => suppliers.GetPaginatedAsync(1, 10, includes: ["Nothing"]));
		}

		[Fact]
		public async Task EachServiceFindsItsRowsByTheirCodes()
		{
			using var data = new DataServices();
			var md = await MasterData.CreateAsync(data);
			var other = await data.Get<ISupplierService>().AddAsync(new Supplier { Code = "F2", Name = "Outra", Active = true });
			var products = data.Get<IProductService>();
			var box = (await products.AddAsync(new Product
			{
				Reference = "CX6", Barcode = "5601234000017", UOMId = md.Unit.Id, ActivityStatusId = md.ActiveId, ProductTypeId = md.Eggs.ProductTypeId,
				ProductSuppliers = [new ProductSupplier { SupplierId = md.Farm.Id, SupplierReference = "Q-CX", GTIN = "05601234000024" }]
			})).Id;
			Guid farm = md.Farm.Id!.Value;
			// Lookups by barcode, reference, supplier reference and the supplier's GTIN all return
			// the same box.
			Assert.Equal([box, box, box, box], [(await products.FindByBarcodeAsync("5601234000017")).Id, (await products.FindByReferenceAsync("CX6")).Id,
				(await products.FindBySupplierReferenceAsync(farm, "Q-CX", ["ProductSuppliers"])).Id, (await products.FindBySupplierGTINAsync(farm, "05601234000024")).Id]);
			// The GTIN belongs to the farm's product-supplier row, so another supplier does not
			// find it.
			Assert.Null(await products.FindBySupplierGTINAsync(other.Id!.Value, "05601234000024"));

			var users = data.Get<IUserService>();
			var ana = await users.AddAsync(new User { Username = "ana", Name = "Ana", PinCode = "1234" });
			Assert.Equal((ana.Id, ana.Id), ((await users.FindByUsernameAsync("ana"))!.Id, (await users.FindByPinCodeAsync("1234"))!.Id));
			// The second argument excludes that user's id, so Ana's own PIN does not count as
			// taken.
			Assert.Equal((true, false), (await users.PinCodeExistsAsync("1234", null), await users.PinCodeExistsAsync("1234", ana.Id)));

			var customers = data.Get<ICustomerService>();
			var customer = await customers.AddAsync(new Customer { Code = "C1", VatNumber = "501234567", Name = "Mercado" });
			Assert.Equal((customer.Id, customer.Id), ((await customers.FindByCodeAsync("C1"))!.Id, (await customers.FindByVatNumberAsync("501234567"))!.Id));
			await data.Get<CountryService>().AddAsync(new Country { Iso2 = "ES", Name = "Espanha" });
			Assert.Equal("Espanha", (await data.Get<CountryService>().FindByIso2Async("ES"))!.Name);

			// in_transit is a seeded status and is present without being added.
			Assert.Equal("in_transit", (await data.Get<IDocumentStatusService>().FindByCodeAsync("in_transit"))!.Code);
			// The seeded data maps RM to two statuses.
			Assert.Equal(2, (await data.Get<IDocumentTypeDocumentStatusMappingService>().GetByDocumentTypeIdAsync(md.RM.Id!.Value)).Count);
			Assert.Equal(md.Series.Id, (await data.Get<ISeriesService>().FindByCodeAsync("A"))!.Id);
			Assert.Equal(other.Id, (await data.Get<ISupplierService>().FindByCodeAsync("F2"))!.Id);
		}

		[Fact]
		public async Task UsersLogInWithTheirPasswordOrPinOnly()
		{
			using var data = new DataServices();
			var ana = await data.Get<IUserService>().AddAsync(new User { Username = "ana", Name = "Ana", PinCode = "4321", PasswordHash = PasswordUtil.HashPassword("segredo") });
			var auth = data.Get<IAuthService>();

			// A correct password returns the user and a non-empty secret; a wrong password or an
			// unknown username returns null.
			var login = await auth.Login("ana", "segredo");
			Assert.Equal(ana.Id, login!.Value.user.Id);
			Assert.False(string.IsNullOrEmpty(login.Value.secret));
			Assert.Null(await auth.Login("ana", "errado"));
			Assert.Null(await auth.Login("rui", "segredo"));

			Assert.Equal(ana.Id, (await auth.LoginWithPinCode("4321"))!.Value.user.Id);
			Assert.Null(await auth.LoginWithPinCode("1111"));

			// After the soft delete, neither the password nor the PIN logs Ana in.
			await data.Get<IUserService>().DeleteAsync(ana);
			Assert.Null(await auth.Login("ana", "segredo"));
			Assert.Null(await auth.LoginWithPinCode("4321"));
		}
	}
}
