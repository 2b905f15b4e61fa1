/*
 * Checks the SQL Server migration script without a database. An AppDbContext is configured for SQL
 * Server with a placeholder connection string and the Migrations.SqlServer assembly, and
 * IMigrator.GenerateScript yields the script as text. One test looks for each migration's history
 * insert and a key statement. The others replay scripts through Run, which tracks tables, columns
 * and MS_Description texts with regular expressions and asserts as it goes. They then compare the
 * result with the model or with an earlier migration's schema.
 */
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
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

			// Without arguments GenerateScript covers every migration from empty to the last.
			var script = dbContext.GetService<IMigrator>().GenerateScript();

			// Maps each migration id to a statement the script must contain; null means only the
			// history insert is checked.
			var statements = new Dictionary<string, string?>
			{
				["20250408090000_InitialCreate"] = "CREATE TABLE [Terminals] (",
				["20250409103452_AddPrinterTerminalIdFieldsToTerminal"] = "ALTER TABLE [Terminals] ADD CONSTRAINT [FK_Terminals_Terminals_LabelPrinterTerminalId] FOREIGN KEY ([LabelPrinterTerminalId]) REFERENCES [Terminals] ([Id])",
				["20250414125947_FixCodeUniqueIndexInTerminalType"] = "CREATE UNIQUE INDEX [ux_code] ON [tran_type] ([code])",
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
				["20250530040018_UpdatePackagingMaterialAllocationStockMovementType"] = "INSERT INTO [StockMovementTypes] ([Id], [Code], [DefaultSign], [DisplayOrder], [Name])",
				["20250603141220_AddPackSpecLevel"] = "CONSTRAINT [FK_PackSpecLevels_PackSpecs_PackSpecId] FOREIGN KEY ([PackSpecId]) REFERENCES [PackSpecs] ([Id])",
				["20250603141721_MigratePackSpecsToPackSpecLevel"] = "UPDATE [m] SET [PackSpecLevelId] = [l].[Id] FROM [PackSpecMaterials] AS [m]",
				["20250612104256_AddPackSpecMaterialTypeToPackSpecMaterial"] = "ALTER TABLE [PackSpecMaterials] ADD [PackSpecMaterialType] int NOT NULL",
				["20261210120000_AlignWithModel"] = "ALTER TABLE [PackagingMaterialAllocations] ADD [BaseQuantity] float NOT NULL",
			};

			foreach (var (id, statement) in statements)
			{
				// Each migration's history row is inserted with VALUES (N'id', so finding that
				// text shows the migration is in the script.
				Assert.Contains($"VALUES (N'{id}'", script);
				if (statement != null)
					Assert.Contains(statement, script);
			}
		}

		// Run in order from empty, the script creates every table and column of the model, each table before any
		// statement uses it and each description before it is dropped, ends with no other table, and inserts every
		// seeded row with its values (or sets them in a later UPDATE). Names compare as on a server with the usual
		// case-insensitive collation.
		[Fact]
		public void Script_builds_the_model_from_empty_with_its_reference_rows()
		{
			var options = new DbContextOptionsBuilder<AppDbContext>()
				.UseSqlServer("Server=none;Database=none", o => o.MigrationsAssembly("Migrations.SqlServer"))
				.Options;
			using var dbContext = new AppDbContext(options);
			var script = dbContext.GetService<IMigrator>().GenerateScript();
			var model = dbContext.GetService<IDesignTimeModel>().Model;
			var columns = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
			// Run starts from no tables, so any statement that uses a table before creating it
			// fails there.
			Run(script, columns, new(StringComparer.OrdinalIgnoreCase));

			// The tables left must be exactly the model's plus __EFMigrationsHistory, and each
			// must have every column the model maps.
			Assert.Equal(model.GetRelationalModel().Tables.Select(table => table.Name).Append("__EFMigrationsHistory").Order(), columns.Keys.Order());
			foreach (var table in model.GetRelationalModel().Tables)
				foreach (var column in table.Columns)
					Assert.True(columns.GetValueOrDefault(table.Name)?.Contains(column.Name) == true, $"{table.Name}.{column.Name} is never created");

			foreach (var entityType in model.GetEntityTypes())
				foreach (var seed in entityType.GetSeedData())
				{
					var table = entityType.GetTableName();
					// The seeded Id becomes a SQL literal the same way EF writes it. The row is
					// then the first INSERT INTO this table whose values list opens with that id
					// and a comma, up to the end of its line.
					var id = entityType.FindProperty("Id")!.GetRelationalTypeMapping().GenerateSqlLiteral(seed["Id"]);
					var row = Regex.Match(script, $@"INSERT INTO \[{table}\] [^;]*?\({Regex.Escape(id)}, [^\n]*").Value;
					Assert.True(row != "", $"{table} row {id} is never inserted");
					// UPDATEs of this table that mention the id, or that have no WHERE [Id] at
					// all, may supply values the insert lacks.
					var updates = Regex.Matches(script, $@"UPDATE \[{table}\] [^;]*").Select(m => m.Value)
						.Where(update => update.Contains(id) || !update.Contains("WHERE [Id]")).ToList();
					// Every non-null seeded property's literal must appear in the insert row or in
					// one of those updates.
					foreach (var property in entityType.GetProperties().Where(p => seed.TryGetValue(p.Name, out var value) && value != null))
					{
						var literal = property.GetRelationalTypeMapping().GenerateSqlLiteral(seed[property.Name]);
						Assert.True(row.Contains(literal) || updates.Any(update => update.Contains(literal)), $"{table} row {id}: {property.Name} is not {literal}");
					}
				}
		}

		// Rolled back, the migrations leave the tables, columns and descriptions as the earlier ones made them: to empty
		// from before the allocations table (whose migration has no Down), from the one that alters the other product's
		// tables to the first, and from the last to the allocations table's.
		[Theory]
		[InlineData("20250424151025_AddPackSpecTables", "0")]
		[InlineData("20250414125947_FixCodeUniqueIndexInTerminalType", "20250408090000_InitialCreate")]
		[InlineData("20261210120000_AlignWithModel", "20250429134305_AddPackagingMaterialAllocationTable")]
		public void Rollback_leaves_the_schema_of_the_earlier_migrations(string from, string to)
		{
			var options = new DbContextOptionsBuilder<AppDbContext>()
				.UseSqlServer("Server=none;Database=none", o => o.MigrationsAssembly("Migrations.SqlServer"))
				.Options;
			using var dbContext = new AppDbContext(options);
			var migrator = dbContext.GetService<IMigrator>();
			var (columns, descriptions) = (new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase), new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
			var (earlierColumns, earlierDescriptions) = (new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase), new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
			// Replays up to from, then the rollback script from from down to to, into one state; a
			// separate run goes up to to. Tables with their sorted columns, and descriptions with
			// their texts, must match between the two.
			Run(migrator.GenerateScript(toMigration: from), columns, descriptions);
			Run(migrator.GenerateScript(from, to), columns, descriptions);
			Run(migrator.GenerateScript(toMigration: to), earlierColumns, earlierDescriptions);

			Assert.Equal(earlierColumns.OrderBy(t => t.Key).Select(t => $"{t.Key}: {string.Join(", ", t.Value.Order())}"), columns.OrderBy(t => t.Key).Select(t => $"{t.Key}: {string.Join(", ", t.Value.Order())}"));
			Assert.Equal(earlierDescriptions.OrderBy(d => d.Key), descriptions.OrderBy(d => d.Key));
		}

		// Runs a script's statements on the tables (with their columns) and descriptions (with their text) there are:
		// each table is there before any statement uses it and not before it is created, each inserted column is there.
		// Names compare as on a server with the usual case-insensitive collation.
		private static void Run(string script, Dictionary<string, HashSet<string>> columns, Dictionary<string, string> descriptions)
		{
			// The last text set by a SET @description statement, carried across statements until
			// another replaces it.
			var text = "";
			const string renameTable = @"sp_rename N'\[(\w+)\]', N'(\w+)', 'OBJECT'";
			// Watches every table the script creates or renames to, plus those already present.
			// Group 1 holds a created name and group 3 a rename's new name, so joining them gives
			// whichever matched.
			var tables = Regex.Matches(script, $@"CREATE TABLE \[(\w+)\]|{renameTable}").Select(m => m.Groups[1].Value + m.Groups[3].Value).Concat(columns.Keys).ToHashSet(StringComparer.OrdinalIgnoreCase);
			// Statements are split at a semicolon that ends a line.
			foreach (var statement in Regex.Split(script, @";\r?\n"))
			{
				var created = Regex.Match(statement, @"CREATE TABLE \[(\w+)\]").Groups[1].Value;
				var aliases = Regex.Matches(statement, @" AS \[(\w+)\]").Select(m => m.Groups[1].Value);
				// Targets are names after ALTER TABLE, INSERT INTO, UPDATE, DELETE FROM, DROP
				// TABLE or ON and not followed by a dot, or given as a 'TABLE' argument. Names
				// declared with AS [x] are removed, so in UPDATE [m] … AS [m] the alias does not
				// count.
				var targets = Regex.Matches(statement, @"(?:ALTER TABLE|INSERT INTO|UPDATE|DELETE FROM|DROP TABLE| ON) \[(\w+)\](?!\.)|'TABLE', N'(\w+)'")
					.Select(m => m.Groups[1].Value + m.Groups[2].Value).Except(aliases);
				// A name is early if it is a watched table or a target, is not the table this
				// statement creates, and is not yet in columns.
				var early = Regex.Matches(statement, @"\[(\w+)\]").Select(m => m.Groups[1].Value).Where(tables.Contains).Union(targets)
					.Where(name => !name.Equals(created, StringComparison.OrdinalIgnoreCase) && !columns.ContainsKey(name)).ToList();
				Assert.True(early.Count == 0, $"{string.Join(", ", early)} used before it is created: {statement}");
				Assert.False(created != "" && columns.ContainsKey(created), $"{created} is there already");
				var inserted = Regex.Match(statement, @"INSERT INTO \[(\w+)\] \(([^)]*)\)");
				// Each bracketed column of an INSERT's column list must already exist on that
				// table; a table not yet known counts as having none.
				var missing = Regex.Matches(inserted.Groups[2].Value, @"\[(\w+)\]").Select(m => m.Groups[1].Value).Except(columns.GetValueOrDefault(inserted.Groups[1].Value) ?? []);
				Assert.True(!missing.Any(), $"{string.Join(", ", missing)} missing: {statement}");
				// A description can only be added where there is none, and dropped where there is one.
				text = Regex.Match(statement, @"SET @description\d* = (N'.*)").Groups[1] is { Success: true } set ? set.Value : text;
				// Adds and drops MS_Description keyed "Table.Column", or "Table." for the table
				// itself. An add where one exists, or a drop where none exists, fails, and an add
				// stores the last text set.
				foreach (Match description in Regex.Matches(statement, @"sp_(add|drop)extendedproperty 'MS_Description', (?:@\w+, )?'SCHEMA', @\w+, 'TABLE', N'(\w+)'(?:, 'COLUMN', N'(\w+)')?"))
				{
					var key = $"{description.Groups[2].Value}.{description.Groups[3].Value}";
					Assert.True(description.Groups[1].Value == "add" ? descriptions.TryAdd(key, text) : descriptions.Remove(key), $"{key} description: {statement}");
				}

				// A created table's columns are the statement's lines that start with whitespace
				// and a bracketed name.
				if (created != "")
					columns[created] = Regex.Matches(statement, @"^\s+\[(\w+)\] ", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToHashSet();
				var added = Regex.Match(statement, @"ALTER TABLE \[(\w+)\] ADD \[(\w+)\]");
				// Adding a column to a table not in columns is ignored.
				if (added.Success)
					columns.GetValueOrDefault(added.Groups[1].Value)?.Add(added.Groups[2].Value);
				var droppedColumn = Regex.Match(statement, @"ALTER TABLE \[(\w+)\] DROP COLUMN \[(\w+)\]");
				// Dropping a column also drops its description; the indexer throws if the table is
				// unknown.
				if (droppedColumn.Success && columns[droppedColumn.Groups[1].Value].Remove(droppedColumn.Groups[2].Value))
					descriptions.Remove($"{droppedColumn.Groups[1].Value}.{droppedColumn.Groups[2].Value}");
				var renamed = Regex.Match(statement, renameTable);
				// A rename moves the column set to the new name, or starts it empty if the old
				// name was not known.
				if (renamed.Success)
					columns[renamed.Groups[2].Value] = columns.Remove(renamed.Groups[1].Value, out var renamedColumns) ? renamedColumns : [];
				var dropped = Regex.Match(statement, @"DROP TABLE \[(\w+)\]");
				// Dropping a known table removes its columns and every description keyed under it.
				if (dropped.Success && columns.Remove(dropped.Groups[1].Value))
					foreach (var key in descriptions.Keys.Where(key => key.StartsWith(dropped.Groups[1].Value + ".", StringComparison.OrdinalIgnoreCase)).ToList())
						descriptions.Remove(key);
			}
		}
	}
}
