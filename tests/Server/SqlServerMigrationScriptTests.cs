using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

namespace Tests.Server
{
	public class SqlServerMigrationScriptTests
	{
		[Fact]
		public void Script_holds_every_migration_and_its_statements()
		{
			var options = new DbContextOptionsBuilder<AppDbContext>()
				.UseSqlServer("Server=none;Database=none", o => o.MigrationsAssembly("Migrations.SqlServer"))
				.Options;
			using var dbContext = new AppDbContext(options);

			var script = dbContext.GetService<IMigrator>().GenerateScript();

			var statements = new Dictionary<string, string?>
			{
				["20250409103452_AddPrinterTerminalIdFieldsToTerminal"] = "ALTER TABLE [Terminals] ADD CONSTRAINT [FK_Terminals_Terminals_LabelPrinterTerminalId] FOREIGN KEY ([LabelPrinterTerminalId]) REFERENCES [Terminals] ([Id])",
				["20250414125947_FixCodeUniqueIndexInTerminalType"] = null,
				["20250414170249_UpdateEggProductionSystemNames"] = "UPDATE [EggProductionSystems] SET [Name] = CASE [Name] WHEN N'Organic' THEN N'Biológico'",
				["20250417124703_CreateSupplierLayingHouse"] = "CONSTRAINT [FK_SupplierLayingHouses_Suppliers_SupplierId] FOREIGN KEY ([SupplierId]) REFERENCES [Suppliers] ([Id])",
				["20250421140902_AddReceivesEggsToLocation"] = "ALTER TABLE [Locations] ADD [ReceivesEggs] bit NOT NULL",
				["20250424151025_AddPackSpecTables"] = "CONSTRAINT [FK_PackSpecMaterial_PackSpec_PackSpecId] FOREIGN KEY ([PackSpecId]) REFERENCES [PackSpec] ([Id])",
				["20250429134305_AddPackagingMaterialAllocationTable"] = null,
				["20250429140507_HandlingUnitProductTable"] = "CREATE TABLE [ProductHandlingUnitTypeMappings]",
				["20250506105920_AddStockTrackingTypeToProduct"] = "ALTER TABLE [Products] ADD CONSTRAINT [FK_Products_StockTrackingTypes_StockTrackingTypeId] FOREIGN KEY ([StockTrackingTypeId]) REFERENCES [StockTrackingTypes] ([Id])",
				["20250506111018_UpdateProductsStockTrackingType"] = "UPDATE [Products] SET [StockTrackingTypeId] = (SELECT TOP 1 [Id] FROM [StockTrackingTypes] WHERE [Code] = N'lot')",
				["20250526110712_AddAffectsStockToDocumentType"] = "ALTER TABLE [DocumentTypes] ADD [AffectsStock] bit NOT NULL",
				["20250527091342_MakePackingMaterialTransportTerminalScreenInactive"] = "UPDATE [TerminalScreens] SET [IsDeleted] = CAST(1 AS bit)",
				["20250530040018_UpdatePackagingMaterialAllocationStockMovementType"] = null,
				["20250603141220_AddPackSpecLevel"] = "CONSTRAINT [FK_PackSpecLevels_PackSpecs_PackSpecId] FOREIGN KEY ([PackSpecId]) REFERENCES [PackSpecs] ([Id])",
				["20250603141721_MigratePackSpecsToPackSpecLevel"] = "UPDATE [m] SET [PackSpecLevelId] = [l].[Id] FROM [PackSpecMaterials] AS [m]",
				["20250612104256_AddPackSpecMaterialTypeToPackSpecMaterial"] = "ALTER TABLE [PackSpecMaterials] ADD [PackSpecMaterialType] int NOT NULL",
			};

			foreach (var (id, statement) in statements)
			{
				Assert.Contains($"VALUES (N'{id}'", script);
				if (statement != null)
					Assert.Contains(statement, script);
			}
		}
	}
}
