/*
 * Builds the whole SQL Server schema for AppDbContext in one pass. Up creates every model table
 * with its primary and foreign keys, then inserts fixed lookup rows, then indexes every
 * foreign-key column plus IsDeleted and UpdatedAt on every model table. Last, it calls
 * CreateOtherProductTables for a second set of loosely typed tables. Creation order puts each
 * referenced table before any table that points at it. Down runs the reverse: it drops the second
 * set first, then dependents before principals. The only shared state is the static
 * OtherProductTables name array, which both Up and Down read.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Migrations.SqlServer.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250408090000_InitialCreate")]
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ActivityStatuses opens the run of tables that have no foreign keys of their own. All
            // of them come before any table that references them, because SQL Server rejects a
            // FOREIGN KEY clause that names a table which does not exist yet. The columns Id,
            // CreatedAt, UpdatedAt, IsDeleted and DeletedAt recur on every model table. Id has no
            // database default, so every insert, including the seed rows further down, must supply
            // its own Guid. CreatedAt, UpdatedAt and IsDeleted are likewise non-null with no
            // default, so an insert that omits any of them fails.
            migrationBuilder.CreateTable(
                name: "ActivityStatuses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    // The key is Id alone. On SQL Server a primary key is clustered unless told
                    // otherwise, so each of these tables is stored in Guid order. Every model
                    // table in Up declares its key this way, and that key is the target of every
                    // foreign key in the migration. Each of them names principalColumn "Id".
                    table.PrimaryKey("PK_ActivityStatuses", x => x.Id);
                });

            // Companies has only the shared bookkeeping columns and no foreign key points at it.
            // That is why Down can drop it early, right after BOMLines, without waiting for any
            // other table.
            migrationBuilder.CreateTable(
                name: "Companies",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Companies", x => x.Id);
                });

            // Countries is the principal of three foreign keys: Customers.CountryId,
            // Suppliers.CountryId and Locations.CountryId. Deleting a country row fails while any
            // of those rows still points at it. Setting IsDeleted instead leaves the row in place,
            // so the references stay valid. Iso2 and Name are nullable nvarchar(max), so the
            // schema enforces neither the presence nor the length of a code.
            migrationBuilder.CreateTable(
                name: "Countries",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Iso2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Countries", x => x.Id);
                });

            // DocumentStatuses adds a Color column to the Code and Description pair, and the four
            // seed rows give each status a hex colour string. Documents.DocumentStatusId and
            // DocumentTypeDocumentStatusMappings.DocumentStatusId both reference this table. It
            // therefore has to exist before either of them, and Down drops it only after both are
            // gone.
            migrationBuilder.CreateTable(
                name: "DocumentStatuses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Color = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentStatuses", x => x.Id);
                });

            // OperationType is a non-null int with no check constraint, so the database accepts
            // any int value and attaches no meaning to it. The seed rows use 0, 1, 3 and 4. Two of
            // the types, RM and RF, share the value 1, so OperationType alone does not identify a
            // type.
            migrationBuilder.CreateTable(
                name: "DocumentTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OperationType = table.Column<int>(type: "int", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentTypes", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "EggGraderProductionSystemMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    EggGraderId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraderProductionSystemMappings", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "EggGraders",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraders", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "EggGraderTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraderTypes", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "EggGrades",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGrades", x => x.Id);
                });

            // EggProductionSystems is referenced from two places, Products.EggProductionSystemId
            // and Lots.EggProductionSystemId. A seeded system row therefore cannot be deleted
            // while a product or a lot uses it. In Down it must wait until both Products and Lots
            // are dropped, which is why it comes near the end of that method.
            migrationBuilder.CreateTable(
                name: "EggProductionSystems",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggProductionSystems", x => x.Id);
                });

            // EggSizes is reachable in two ways. Products.EggSizeId gives a product at most one
            // size directly. ProductEggSizeMappings rows each pair a ProductId with an EggSizeId,
            // so one product can have several sizes there. Both paths exist side by side, and no
            // constraint in this schema requires the direct size to appear among the mapped ones.
            migrationBuilder.CreateTable(
                name: "EggSizes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggSizes", x => x.Id);
                });

            // Active and IsDeleted are two separate non-null bits, neither with a default, so
            // every insert must state both. The single seeded pallet row does so with Active true
            // and IsDeleted false. A row can therefore be inactive without being deleted, or
            // deleted while still marked active, and the schema does not tie the two together.
            migrationBuilder.CreateTable(
                name: "HandlingUnitTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HandlingUnitTypes", x => x.Id);
                });

            // HasStock and ProducesEggs are stored per location type, not per location. A location
            // picks these flags up only through Locations.TypeId. Of the two seeded types, only
            // the first has HasStock set, and neither has ProducesEggs set.
            migrationBuilder.CreateTable(
                name: "LocationTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    HasStock = table.Column<bool>(type: "bit", nullable: false),
                    ProducesEggs = table.Column<bool>(type: "bit", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LocationTypes", x => x.Id);
                });

            // LotTypes has a Code but no Name or Description column. Its three seed rows are
            // identified only by their code strings and their Ids. Lots.LotTypeId is the only
            // foreign key that points here.
            migrationBuilder.CreateTable(
                name: "LotTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LotTypes", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ProductCategories",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductCategories", x => x.Id);
                });

            // ProductionStates has only Id and the shared bookkeeping columns, and so do
            // Companies, TerminalStates and VersionInfos. None of these four is the principal of
            // any foreign key in this migration, and each still gets its IsDeleted and UpdatedAt
            // indexes further down.
            migrationBuilder.CreateTable(
                name: "ProductionStates",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductionStates", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ProductTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductTypes", x => x.Id);
                });

            // Series is the principal of four foreign keys, from HandlingUnits, Terminals, Lots
            // and Documents, so Down can drop it only after all four are gone. HandlingUnits and
            // Documents also hold a SeriesCode string next to SeriesId. That string is an ordinary
            // column, and nothing in the database keeps it equal to Series.Code after either one
            // changes.
            migrationBuilder.CreateTable(
                name: "Series",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Series", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "TerminalScreens",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalScreens", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "TerminalStates",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalStates", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "TerminalTemplates",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalTemplates", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "TerminalTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalTypes", x => x.Id);
                });

            // Factor is a float, which is SQL Server's 8-byte binary floating point, matched to a
            // C# double. A factor such as 0.1 is therefore stored as the nearest binary value, not
            // exactly. Equality tests on Factor, or on the float quantity columns elsewhere, can
            // differ in the last digits. BOMLines, Products, DocumentLines and
            // DocumentLineAllocations all reference UOM, so Down drops it only after those four.
            migrationBuilder.CreateTable(
                name: "UOM",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Abbreviation = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Factor = table.Column<double>(type: "float", nullable: false),
                    IsSystemBaseUnit = table.Column<bool>(type: "bit", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UOM", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "UOMCategories",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UOMCategories", x => x.Id);
                });

            // PinCode and PasswordHash are nullable nvarchar(max), so the schema places no limit
            // on their format or length. Employees.UserId references this table with Restrict, so
            // a user row cannot be deleted while any employee still points at it. For the same
            // reason Users is the last table Down removes.
            migrationBuilder.CreateTable(
                name: "Users",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Username = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Email = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PinCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PasswordHash = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Users", x => x.Id);
                });

            // Vehicles is referenced by Drivers.VehicleId and Documents.VehicleId. Documents also
            // stores VehicleModel and VehicleLicensePlate as its own text columns. Those copies
            // remain on the document when the vehicle row is later edited, because nothing links
            // the two.
            migrationBuilder.CreateTable(
                name: "Vehicles",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Model = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LicensePlate = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Vehicles", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "VersionInfos",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VersionInfos", x => x.Id);
                });

            // Customers is the first table created with a foreign key, so it comes only after
            // Countries exists. Every later table in Up has at least one foreign key to a table
            // created before it. Customers and Suppliers have the same column set but remain two
            // tables, with separate keys and separate foreign keys to Countries.
            migrationBuilder.CreateTable(
                name: "Customers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    VatNumber = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Address = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Address2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    City = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PostalCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CountryId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Phone = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Mobile = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Email = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CAE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Customers", x => x.Id);
                    // Every foreign key in this migration uses ReferentialAction.Restrict, which
                    // the SQL Server provider emits as ON DELETE NO ACTION. Deleting a Countries
                    // row that a customer still references fails with a constraint error. The
                    // customer row is not removed and its CountryId is not set to null. The column
                    // is nullable, so a customer with no country is allowed, and a null CountryId
                    // is never checked.
                    table.ForeignKey(
                        name: "FK_Customers_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Suppliers is the principal of three foreign keys, from SupplierProductTypes,
            // ProductSuppliers and Documents. In Down it has to wait for all three, so it is
            // dropped well after Customers, which has only Documents depending on it.
            migrationBuilder.CreateTable(
                name: "Suppliers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    VatNumber = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Address = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Address2 = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    City = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PostalCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CountryId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Phone = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Mobile = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Email = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CAE = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Suppliers", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Suppliers_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each row pairs one document type with one status and carries four Moves flags. Both
            // Id columns are nullable, and no unique index covers the pair. The database therefore
            // accepts the same pairing twice, and rows with either side null. Which pairings
            // exist, and how their flags are set, is decided entirely by the seed rows below.
            migrationBuilder.CreateTable(
                name: "DocumentTypeDocumentStatusMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DocumentStatusId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    MovesStockIn = table.Column<bool>(type: "bit", nullable: false),
                    MovesStockOut = table.Column<bool>(type: "bit", nullable: false),
                    MovesIncoming = table.Column<bool>(type: "bit", nullable: false),
                    MovesOutgoing = table.Column<bool>(type: "bit", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    // The key is a surrogate Id rather than the (DocumentTypeId, DocumentStatusId)
                    // pair. That is why every seed row in the mapping insert carries a third Guid
                    // of its own besides the two it pairs.
                    table.PrimaryKey("PK_DocumentTypeDocumentStatusMappings", x => x.Id);
                    // This table depends on both DocumentStatuses and DocumentTypes, so it is
                    // created after both. In Down it is removed among the first tables, which
                    // frees both of its principals to be dropped later.
                    table.ForeignKey(
                        name: "FK_DocumentTypeDocumentStatusMappings_DocumentStatuses_DocumentStatusId",
                        column: x => x.DocumentStatusId,
                        principalTable: "DocumentStatuses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentTypeDocumentStatusMappings_DocumentTypes_DocumentTypeId",
                        column: x => x.DocumentTypeId,
                        principalTable: "DocumentTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Locations combines a hierarchy through ParentId, a type through TypeId, a country
            // through CountryId, and its own address text and EggProducerCode. Lots and
            // DocumentLineAllocations each hold an EggProducerCode column of their own. Those are
            // separate values that the database never compares with this one.
            migrationBuilder.CreateTable(
                name: "Locations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ParentId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    TypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    EggProducerCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Address = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    City = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PostalCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CountryId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Locations", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Locations_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Locations_LocationTypes_TypeId",
                        column: x => x.TypeId,
                        principalTable: "LocationTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // ParentId points back into Locations itself. EF puts this constraint in the
                    // same CREATE TABLE, which SQL Server accepts for a self-reference. Under NO
                    // ACTION, a location that is some other row's parent cannot be deleted until
                    // every child is re-parented or removed. No constraint here prevents a cycle,
                    // such as A's parent being B and B's parent being A.
                    table.ForeignKey(
                        name: "FK_Locations_Locations_ParentId",
                        column: x => x.ParentId,
                        principalTable: "Locations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // HandlingUnits stores LabelCode, Counter and Date with SeriesId, SeriesCode and
            // LocationCode. Only SeriesId is checked against another table. SeriesCode and
            // LocationCode are plain nvarchar(max) values with no link to Series or Locations.
            // Counter is a non-null int with no default, so each insert has to supply it.
            migrationBuilder.CreateTable(
                name: "HandlingUnits",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    HandlingUnitTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    LabelCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Counter = table.Column<int>(type: "int", nullable: false),
                    Date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    SeriesId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SeriesCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LocationCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_HandlingUnits", x => x.Id);
                    table.ForeignKey(
                        name: "FK_HandlingUnits_Series_SeriesId",
                        column: x => x.SeriesId,
                        principalTable: "Series",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // The table links TerminalTemplates to TerminalScreens and orders the links with a
            // non-null int SortOrder. SortOrder has no unique constraint per template, so two
            // screens in one template can hold the same position, and the database alone does not
            // decide their order.
            migrationBuilder.CreateTable(
                name: "TerminalTemplateScreens",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TerminalTemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    TerminalScreenId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SortOrder = table.Column<int>(type: "int", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalTemplateScreens", x => x.Id);
                    table.ForeignKey(
                        name: "FK_TerminalTemplateScreens_TerminalScreens_TerminalScreenId",
                        column: x => x.TerminalScreenId,
                        principalTable: "TerminalScreens",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_TerminalTemplateScreens_TerminalTemplates_TerminalTemplateId",
                        column: x => x.TerminalTemplateId,
                        principalTable: "TerminalTemplates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Products holds seven foreign keys of its own and is the principal of eight others,
            // from BOMs, Lots, ProductEggSizeMappings, ProductSuppliers, BOMLines, Documents,
            // DocumentLines and DocumentLineAllocations. It therefore sits in the middle of the
            // creation order. ExpirationDays is a non-null int with no check constraint, so zero
            // or negative values are stored as given.
            migrationBuilder.CreateTable(
                name: "Products",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Reference = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    GTIN = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Barcode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ExpirationDays = table.Column<int>(type: "int", nullable: false),
                    HasQualityControl = table.Column<bool>(type: "bit", nullable: false),
                    CategoryId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ProductTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    UOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    EggGradeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    EggProductionSystemId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    EggSizeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ActivityStatusId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Products", x => x.Id);
                    // ActivityStatuses rows are referenced here and from BOMs.ActivityStatusId.
                    // Deleting a status row fails while any product or BOM uses it. Marking the
                    // row with IsDeleted leaves both kinds of reference valid.
                    table.ForeignKey(
                        name: "FK_Products_ActivityStatuses_ActivityStatusId",
                        column: x => x.ActivityStatusId,
                        principalTable: "ActivityStatuses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Products_EggGrades_EggGradeId",
                        column: x => x.EggGradeId,
                        principalTable: "EggGrades",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Products_EggProductionSystems_EggProductionSystemId",
                        column: x => x.EggProductionSystemId,
                        principalTable: "EggProductionSystems",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Products_EggSizes_EggSizeId",
                        column: x => x.EggSizeId,
                        principalTable: "EggSizes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Products_ProductCategories_CategoryId",
                        column: x => x.CategoryId,
                        principalTable: "ProductCategories",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Products_ProductTypes_ProductTypeId",
                        column: x => x.ProductTypeId,
                        principalTable: "ProductTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Products_UOM_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Employees uses IsActive where most other tables use Active, and it links to an
            // optional Users row through UserId. Drivers.EmployeeId references this table, so in
            // Down Employees has to follow Drivers.
            migrationBuilder.CreateTable(
                name: "Employees",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    WorkEmail = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    UserId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Employees", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Employees_Users_UserId",
                        column: x => x.UserId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "SupplierProductTypes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    SupplierId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ProductTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_SupplierProductTypes", x => x.Id);
                    table.ForeignKey(
                        name: "FK_SupplierProductTypes_ProductTypes_ProductTypeId",
                        column: x => x.ProductTypeId,
                        principalTable: "ProductTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_SupplierProductTypes_Suppliers_SupplierId",
                        column: x => x.SupplierId,
                        principalTable: "Suppliers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each terminal holds two printer settings as plain columns: a printer name, a report
            // name and a copy count for labels, and the same three for documents. The two copy
            // counts are non-null ints with no check constraint, so 0 or a negative value is
            // accepted. TerminalPrinters rows, keyed by TerminalId, can list further printer names
            // per terminal.
            migrationBuilder.CreateTable(
                name: "Terminals",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    TerminalTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    TerminalTemplateId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    LocationId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SeriesId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    LabelPrinter = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LabelReport = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LabelNumCopies = table.Column<int>(type: "int", nullable: false),
                    DocumentPrinter = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DocumentReport = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DocumentNumCopies = table.Column<int>(type: "int", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Terminals", x => x.Id);
                    // Terminals has four foreign keys: LocationId, SeriesId, TerminalTemplateId
                    // and TerminalTypeId. While any terminal points at a location, template, type
                    // or series, that row cannot be deleted. Down therefore drops Terminals before
                    // all four of its principals.
                    table.ForeignKey(
                        name: "FK_Terminals_Locations_LocationId",
                        column: x => x.LocationId,
                        principalTable: "Locations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Terminals_Series_SeriesId",
                        column: x => x.SeriesId,
                        principalTable: "Series",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Terminals_TerminalTemplates_TerminalTemplateId",
                        column: x => x.TerminalTemplateId,
                        principalTable: "TerminalTemplates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Terminals_TerminalTypes_TerminalTypeId",
                        column: x => x.TerminalTypeId,
                        principalTable: "TerminalTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // FreshEggQuantity and BaseQuantity on the BOM header are ints, so they hold whole
            // numbers only. BOMLines.ProductQuantity is a float and accepts fractions such as 2.5.
            // Because the types differ, values taken across the two levels can carry fractional
            // parts that the header columns could not store.
            migrationBuilder.CreateTable(
                name: "BOMs",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FreshEggQuantity = table.Column<int>(type: "int", nullable: false),
                    BaseQuantity = table.Column<int>(type: "int", nullable: false),
                    ActivityStatusId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BOMs", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BOMs_ActivityStatuses_ActivityStatusId",
                        column: x => x.ActivityStatusId,
                        principalTable: "ActivityStatuses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_BOMs_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Lots references LotTypes, Series, Products and EggProductionSystems, and carries a
            // nullable LayDate and its own EggProducerCode. Code has no unique index, so two lots
            // can share one code. DocumentLineAllocations.LotId is the only foreign key that
            // points at Lots.
            migrationBuilder.CreateTable(
                name: "Lots",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LotTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SeriesId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    EggProductionSystemId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    EggProducerCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LayDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Lots", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Lots_EggProductionSystems_EggProductionSystemId",
                        column: x => x.EggProductionSystemId,
                        principalTable: "EggProductionSystems",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Lots_LotTypes_LotTypeId",
                        column: x => x.LotTypeId,
                        principalTable: "LotTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Lots_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Lots_Series_SeriesId",
                        column: x => x.SeriesId,
                        principalTable: "Series",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "ProductEggSizeMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    EggSizeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductEggSizeMappings", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ProductEggSizeMappings_EggSizes_EggSizeId",
                        column: x => x.EggSizeId,
                        principalTable: "EggSizes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductEggSizeMappings_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // ProductSuppliers pairs a product with a supplier and adds SupplierReference and GTIN
            // for that pairing. This GTIN column is separate from Products.GTIN, and the database
            // does not compare the two. No unique index covers the (ProductId, SupplierId) pair,
            // so the same pairing can be stored more than once.
            migrationBuilder.CreateTable(
                name: "ProductSuppliers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SupplierId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SupplierReference = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    GTIN = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductSuppliers", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ProductSuppliers_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductSuppliers_Suppliers_SupplierId",
                        column: x => x.SupplierId,
                        principalTable: "Suppliers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // A driver has its own Name and Active columns, plus optional EmployeeId and
            // VehicleId. A driver row can therefore exist without an employee or a vehicle.
            // Documents stores DriverName next to DriverId, and that copy is not updated by any
            // constraint when the driver's name changes.
            migrationBuilder.CreateTable(
                name: "Drivers",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    EmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    VehicleId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Drivers", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Drivers_Employees_EmployeeId",
                        column: x => x.EmployeeId,
                        principalTable: "Employees",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Drivers_Vehicles_VehicleId",
                        column: x => x.VehicleId,
                        principalTable: "Vehicles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // TerminalPrinters can be created only after Terminals, since TerminalId references
            // it. Down removes it in its first group, before Terminals.
            migrationBuilder.CreateTable(
                name: "TerminalPrinters",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TerminalId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TerminalPrinters", x => x.Id);
                    table.ForeignKey(
                        name: "FK_TerminalPrinters_Terminals_TerminalId",
                        column: x => x.TerminalId,
                        principalTable: "Terminals",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each line carries its own UOMId, which need not match the UOMId of the product the
            // line names. LineNumber is a non-null int with no unique index per BOM, so two lines
            // of one BOM can share a number.
            migrationBuilder.CreateTable(
                name: "BOMLines",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    BOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    LineNumber = table.Column<int>(type: "int", nullable: false),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ProductQuantity = table.Column<double>(type: "float", nullable: false),
                    UOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_BOMLines", x => x.Id);
                    table.ForeignKey(
                        name: "FK_BOMLines_BOMs_BOMId",
                        column: x => x.BOMId,
                        principalTable: "BOMs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_BOMLines_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_BOMLines_UOM_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Documents is the widest table. Next to most foreign keys it keeps a text copy, such
            // as DocumentTypeCode, SeriesCode, the origin and destination name and address parts,
            // CustomerName, SupplierName, DriverName and the vehicle details. These copies are
            // plain columns, so later edits to the referenced rows do not reach them. Number is a
            // non-null int with no unique index, alone or with SeriesId.
            migrationBuilder.CreateTable(
                name: "Documents",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DocumentTypeCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DocumentTypeDescription = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SeriesId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SeriesCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Number = table.Column<int>(type: "int", nullable: false),
                    DocumentStatusId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Barcode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Date = table.Column<DateTime>(type: "datetime2", nullable: false),
                    RelatedDocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    OriginLocationId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    OriginLocationName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OriginLocationAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OriginLocationCity = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OriginLocationPostalCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OriginLocationCountryName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DestinationLocationId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DestinationLocationName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DestinationLocationAddress = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DestinationLocationCity = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DestinationLocationPostalCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DestinationLocationCountryName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CustomerId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CustomerName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SupplierId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SupplierName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SupplierDocumentReference = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    BOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DriverId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DriverName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    VehicleId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    VehicleModel = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    VehicleLicensePlate = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LayDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ProductionDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    DispatchDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    EstimatedArrivalDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ShipmentDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ProductionQuantity = table.Column<double>(type: "float", nullable: true),
                    ProductionLot = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TotalQuantity = table.Column<double>(type: "float", nullable: false),
                    CreatedByEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedByEmployeeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UpdatedByEmployeeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    UpdatedByEmployeeName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Documents", x => x.Id);
                    // Documents has twelve foreign keys, and all of them are nullable, so a
                    // document can be inserted with every reference empty. It is the principal for
                    // DocumentLines and DocumentLineAllocations, which is why those two tables are
                    // created after it and dropped before it.
                    table.ForeignKey(
                        name: "FK_Documents_BOMs_BOMId",
                        column: x => x.BOMId,
                        principalTable: "BOMs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Documents_Customers_CustomerId",
                        column: x => x.CustomerId,
                        principalTable: "Customers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Documents_DocumentStatuses_DocumentStatusId",
                        column: x => x.DocumentStatusId,
                        principalTable: "DocumentStatuses",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Documents_DocumentTypes_DocumentTypeId",
                        column: x => x.DocumentTypeId,
                        principalTable: "DocumentTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // RelatedDocumentId lets one document point at another row in Documents. Under
                    // NO ACTION, a document that another document names as related cannot be
                    // deleted until that reference is cleared. Chains of related documents are
                    // allowed, and so is a document that points at itself.
                    table.ForeignKey(
                        name: "FK_Documents_Documents_RelatedDocumentId",
                        column: x => x.RelatedDocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Documents_Drivers_DriverId",
                        column: x => x.DriverId,
                        principalTable: "Drivers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Two foreign keys run from Documents to Locations, for the destination and
                    // the origin. SQL Server allows that here because both use NO ACTION. Setting
                    // both to Cascade would make SQL Server refuse the CREATE TABLE, since
                    // deleting a location would then reach Documents by more than one cascade
                    // path.
                    table.ForeignKey(
                        name: "FK_Documents_Locations_DestinationLocationId",
                        column: x => x.DestinationLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Documents_Locations_OriginLocationId",
                        column: x => x.OriginLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Documents_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Documents_Series_SeriesId",
                        column: x => x.SeriesId,
                        principalTable: "Series",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Documents_Suppliers_SupplierId",
                        column: x => x.SupplierId,
                        principalTable: "Suppliers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_Documents_Vehicles_VehicleId",
                        column: x => x.VehicleId,
                        principalTable: "Vehicles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each line keeps OrderedQuantity, OrderedBaseQuantity, Quantity and BaseQuantity as
            // floats, along with its own copies of the UOM name, abbreviation and factor. Those
            // copies stay as written even if the UOM row changes later. LineType is free text, and
            // LineNumber has no unique index within a document.
            migrationBuilder.CreateTable(
                name: "DocumentLines",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    LineType = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LineNumber = table.Column<int>(type: "int", nullable: false),
                    OriginDocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    OriginDocumentLineNumber = table.Column<int>(type: "int", nullable: false),
                    OriginDocumentLineId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProductReference = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OrderedQuantity = table.Column<double>(type: "float", nullable: false),
                    OrderedBaseQuantity = table.Column<double>(type: "float", nullable: false),
                    Quantity = table.Column<double>(type: "float", nullable: false),
                    BaseQuantity = table.Column<double>(type: "float", nullable: false),
                    UOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    UOMName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UOMAbbreviation = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UOMFactor = table.Column<double>(type: "float", nullable: false),
                    SSCC = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    GTIN = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentLines", x => x.Id);
                    // OriginDocumentLineId points back into DocumentLines. A line can name another
                    // line, in the same document or a different one, as its origin. Under NO
                    // ACTION, a line that serves as another line's origin cannot be deleted until
                    // that reference is cleared.
                    table.ForeignKey(
                        name: "FK_DocumentLines_DocumentLines_OriginDocumentLineId",
                        column: x => x.OriginDocumentLineId,
                        principalTable: "DocumentLines",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLines_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLines_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLines_UOM_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each allocation names both its document and its line, in DocumentId and
            // DocumentLineId. The database does not check that the line actually belongs to that
            // document. The table has nine foreign keys, more than any other except Documents, and
            // is created last among the model tables because it references DocumentLines.
            migrationBuilder.CreateTable(
                name: "DocumentLineAllocations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DocumentLineId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Quantity = table.Column<double>(type: "float", nullable: false),
                    BaseQuantity = table.Column<double>(type: "float", nullable: false),
                    UOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    UOMName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UOMAbbreviation = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    UOMFactor = table.Column<double>(type: "float", nullable: false),
                    LotId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    OriginLocationId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DestinationLocationId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    OriginHandlingUnitId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DestinationHandlingUnitId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    LayDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    EggProducerCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DocumentLineAllocations", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_DocumentLines_DocumentLineId",
                        column: x => x.DocumentLineId,
                        principalTable: "DocumentLines",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Two foreign keys go to HandlingUnits (destination and origin), and further
                    // down two go to Locations. As with Documents, SQL Server accepts these
                    // parallel references only because none of them cascades. If either pair were
                    // switched to Cascade, the table would be rejected for having multiple cascade
                    // paths.
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_HandlingUnits_DestinationHandlingUnitId",
                        column: x => x.DestinationHandlingUnitId,
                        principalTable: "HandlingUnits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_HandlingUnits_OriginHandlingUnitId",
                        column: x => x.OriginHandlingUnitId,
                        principalTable: "HandlingUnits",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Locations_DestinationLocationId",
                        column: x => x.DestinationLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Locations_OriginLocationId",
                        column: x => x.OriginLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Lots_LotId",
                        column: x => x.LotId,
                        principalTable: "Lots",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_DocumentLineAllocations_UOM_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Seeding starts only after every table exists, because one of the inserts, the
            // mapping rows, depends on rows added here. In each InsertData, the columns array
            // lists Id first and then the other names in alphabetical order, not in CreateTable
            // order. Each row's values follow that array position by position. Here "active" is
            // the second value, so it goes to Code, and the fifth value goes to Description.
            migrationBuilder.InsertData(
                table: "ActivityStatuses",
                columns: new[] { "Id", "Code", "CreatedAt", "DeletedAt", "Description", "IsDeleted", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "nvarchar(max)", "datetime2", "datetime2", "nvarchar(max)", "bit", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-0009-4000-8000-000000000001"), "active", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Ativo", false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0009-4000-8000-000000000002"), "inactive", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Inativo", false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            // The four Id literals given here are the ones the mapping insert below reuses as
            // DocumentStatusId. Changing any of them means changing the matching mapping rows too,
            // or that insert fails its foreign-key check. The draft status's Id appears in no
            // mapping row.
            migrationBuilder.InsertData(
                table: "DocumentStatuses",
                columns: new[] { "Id", "Code", "Color", "CreatedAt", "DeletedAt", "Description", "IsDeleted", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "nvarchar(max)", "nvarchar(max)", "datetime2", "datetime2", "nvarchar(max)", "bit", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-0001-4000-8000-000000000001"), "draft", "#9E9E9E", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Rascunho", false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0001-4000-8000-000000000002"), "open", "#1E88E5", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Aberto", false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0001-4000-8000-000000000003"), "in_transit", "#FB8C00", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Em Trânsito", false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0001-4000-8000-000000000004"), "finished", "#43A047", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Finalizado", false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            // OperationType is the seventh entry in the columns array, so it takes the seventh
            // value of each row. For example, the GT row stores 4 and the GR row stores 0. RF's
            // Id, like draft's, is not used by any mapping row below.
            migrationBuilder.InsertData(
                table: "DocumentTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "DeletedAt", "Description", "IsDeleted", "OperationType", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "nvarchar(max)", "datetime2", "datetime2", "nvarchar(max)", "bit", "int", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-0002-4000-8000-000000000001"), "RM", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Recepção de Mercadoria", false, 1, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0002-4000-8000-000000000002"), "GT", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Guia de Transporte", false, 4, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0002-4000-8000-000000000003"), "MS", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Movimento Interno", false, 3, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0002-4000-8000-000000000004"), "RF", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Requisição a Fornecedor", false, 1, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0002-4000-8000-000000000005"), "GR", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, "Guia de Remessa", false, 0, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            // EggGrades, EggProductionSystems and EggSizes are seeded with a Name only. The
            // columns array puts Name between IsDeleted and UpdatedAt, so in each row the string
            // value appears fifth.
            migrationBuilder.InsertData(
                table: "EggGrades",
                columns: new[] { "Id", "CreatedAt", "DeletedAt", "IsDeleted", "Name", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "datetime2", "datetime2", "bit", "nvarchar(max)", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-000d-4000-8000-000000000001"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "A", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-000d-4000-8000-000000000002"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "B", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            migrationBuilder.InsertData(
                table: "EggProductionSystems",
                columns: new[] { "Id", "CreatedAt", "DeletedAt", "IsDeleted", "Name", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "datetime2", "datetime2", "bit", "nvarchar(max)", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-000b-4000-8000-000000000001"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Organic", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-000b-4000-8000-000000000002"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Free Range", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-000b-4000-8000-000000000003"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Barn", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-000b-4000-8000-000000000004"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Cage", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            migrationBuilder.InsertData(
                table: "EggSizes",
                columns: new[] { "Id", "CreatedAt", "DeletedAt", "IsDeleted", "Name", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "datetime2", "datetime2", "bit", "nvarchar(max)", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-000c-4000-8000-000000000001"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "S", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-000c-4000-8000-000000000002"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "M", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-000c-4000-8000-000000000003"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "L", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-000c-4000-8000-000000000004"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "XL", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            // A single-row InsertData takes a plain object[] instead of object[,], and the
            // column-order rule still applies. Here the second value, true, lands in Active, and
            // the sixth, false, lands in IsDeleted.
            migrationBuilder.InsertData(
                table: "HandlingUnitTypes",
                columns: new[] { "Id", "Active", "Code", "CreatedAt", "DeletedAt", "IsDeleted", "Name", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "bit", "nvarchar(max)", "datetime2", "datetime2", "bit", "nvarchar(max)", "datetime2" },
                values: new object[] { new Guid("5e0d5a7a-0006-4000-8000-000000000001"), true, "pallet", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Palete", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) });

            // In this columns array, HasStock is fourth, IsDeleted fifth and ProducesEggs seventh.
            // In the first row, the sequence true, false therefore sets HasStock true and
            // IsDeleted false, and the later false sets ProducesEggs.
            migrationBuilder.InsertData(
                table: "LocationTypes",
                columns: new[] { "Id", "CreatedAt", "DeletedAt", "HasStock", "IsDeleted", "Name", "ProducesEggs", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "datetime2", "datetime2", "bit", "bit", "nvarchar(max)", "bit", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-000a-4000-8000-000000000001"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, true, false, "Armazém", false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-000a-4000-8000-000000000002"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, false, "Instalação", false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            // LotTypes is seeded with three code strings and nothing else apart from the
            // bookkeeping columns. A lot's type is readable in the database only through these
            // codes.
            migrationBuilder.InsertData(
                table: "LotTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "DeletedAt", "IsDeleted", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "nvarchar(max)", "datetime2", "datetime2", "bit", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-0005-4000-8000-000000000001"), "purchased", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0005-4000-8000-000000000002"), "hatchery", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0005-4000-8000-000000000003"), "production", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            migrationBuilder.InsertData(
                table: "ProductTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "DeletedAt", "IsDeleted", "Name", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "nvarchar(max)", "datetime2", "datetime2", "bit", "nvarchar(max)", "datetime2" },
                values: new object[] { new Guid("5e0d5a7a-0007-4000-8000-000000000001"), "rawegg", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, "Ovo Cru", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) });

            // The four TerminalTypes codes mix case. The Code column is nvarchar(max) with no
            // index, so any lookup by code is a scan, and whether it matches regardless of case
            // depends on the server collation.
            migrationBuilder.InsertData(
                table: "TerminalTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "DeletedAt", "IsDeleted", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "nvarchar(max)", "datetime2", "datetime2", "bit", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-0008-4000-8000-000000000001"), "handheld", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0008-4000-8000-000000000002"), "fixed", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0008-4000-8000-000000000003"), "eggHouse", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0008-4000-8000-000000000004"), "printServer", new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            // Each row pairs an Id literal from the DocumentTypes insert with one from the
            // DocumentStatuses insert, so this insert has to run after both. After IsDeleted come
            // MovesIncoming, MovesOutgoing, MovesStockIn and MovesStockOut. In the first row, the
            // status is open, the type is RM, and only MovesIncoming is true. In the fifth row,
            // the status is finished, the type is GT, and both MovesStockIn and MovesStockOut are
            // true.
            migrationBuilder.InsertData(
                table: "DocumentTypeDocumentStatusMappings",
                columns: new[] { "Id", "CreatedAt", "DeletedAt", "DocumentStatusId", "DocumentTypeId", "IsDeleted", "MovesIncoming", "MovesOutgoing", "MovesStockIn", "MovesStockOut", "UpdatedAt" },
                columnTypes: new[] { "uniqueidentifier", "datetime2", "datetime2", "uniqueidentifier", "uniqueidentifier", "bit", "bit", "bit", "bit", "bit", "datetime2" },
                values: new object[,]
                {
                    { new Guid("5e0d5a7a-0003-4000-8000-000000000001"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5e0d5a7a-0001-4000-8000-000000000002"), new Guid("5e0d5a7a-0002-4000-8000-000000000001"), false, true, false, false, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0003-4000-8000-000000000002"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5e0d5a7a-0001-4000-8000-000000000004"), new Guid("5e0d5a7a-0002-4000-8000-000000000001"), false, false, false, true, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0003-4000-8000-000000000003"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5e0d5a7a-0001-4000-8000-000000000002"), new Guid("5e0d5a7a-0002-4000-8000-000000000002"), false, false, true, false, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0003-4000-8000-000000000004"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5e0d5a7a-0001-4000-8000-000000000003"), new Guid("5e0d5a7a-0002-4000-8000-000000000002"), false, false, false, false, true, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0003-4000-8000-000000000005"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5e0d5a7a-0001-4000-8000-000000000004"), new Guid("5e0d5a7a-0002-4000-8000-000000000002"), false, false, false, true, true, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0003-4000-8000-000000000006"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5e0d5a7a-0001-4000-8000-000000000002"), new Guid("5e0d5a7a-0002-4000-8000-000000000003"), false, false, true, false, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0003-4000-8000-000000000007"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5e0d5a7a-0001-4000-8000-000000000004"), new Guid("5e0d5a7a-0002-4000-8000-000000000003"), false, false, false, true, true, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0003-4000-8000-000000000008"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5e0d5a7a-0001-4000-8000-000000000002"), new Guid("5e0d5a7a-0002-4000-8000-000000000005"), false, false, true, false, false, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) },
                    { new Guid("5e0d5a7a-0003-4000-8000-000000000009"), new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), null, new Guid("5e0d5a7a-0001-4000-8000-000000000004"), new Guid("5e0d5a7a-0002-4000-8000-000000000005"), false, false, false, false, true, new DateTime(2025, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified) }
                });

            // Every model table gets one non-unique index on IsDeleted and one on UpdatedAt, and
            // none of the indexes in this migration is unique. Every string column here is
            // nvarchar(max), and SQL Server cannot use such a column as an index key. The indexes
            // therefore cover only Guid, bit and datetime2 columns.
            migrationBuilder.CreateIndex(
                name: "IX_ActivityStatuses_IsDeleted",
                table: "ActivityStatuses",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ActivityStatuses_UpdatedAt",
                table: "ActivityStatuses",
                column: "UpdatedAt");

            // SQL Server does not create an index for a foreign-key column on its own. Each
            // foreign-key column in Up gets one here, named IX_Table_Column. Without it, joining
            // on the column or deleting a principal row would scan the whole dependent table to
            // check for references.
            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_BOMId",
                table: "BOMLines",
                column: "BOMId");

            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_IsDeleted",
                table: "BOMLines",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_ProductId",
                table: "BOMLines",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_UOMId",
                table: "BOMLines",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_BOMLines_UpdatedAt",
                table: "BOMLines",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_BOMs_ActivityStatusId",
                table: "BOMs",
                column: "ActivityStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_BOMs_IsDeleted",
                table: "BOMs",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_BOMs_ProductId",
                table: "BOMs",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_BOMs_UpdatedAt",
                table: "BOMs",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Companies_IsDeleted",
                table: "Companies",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Companies_UpdatedAt",
                table: "Companies",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Countries_IsDeleted",
                table: "Countries",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Countries_UpdatedAt",
                table: "Countries",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Customers_CountryId",
                table: "Customers",
                column: "CountryId");

            migrationBuilder.CreateIndex(
                name: "IX_Customers_IsDeleted",
                table: "Customers",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Customers_UpdatedAt",
                table: "Customers",
                column: "UpdatedAt");

            // DocumentLineAllocations gets an index for each of its nine foreign-key columns. For
            // example, deleting a HandlingUnits row checks both the DestinationHandlingUnitId
            // index and the OriginHandlingUnitId index for references, instead of scanning the
            // table twice.
            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_DestinationHandlingUnitId",
                table: "DocumentLineAllocations",
                column: "DestinationHandlingUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_DestinationLocationId",
                table: "DocumentLineAllocations",
                column: "DestinationLocationId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_DocumentId",
                table: "DocumentLineAllocations",
                column: "DocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_DocumentLineId",
                table: "DocumentLineAllocations",
                column: "DocumentLineId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_IsDeleted",
                table: "DocumentLineAllocations",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_LotId",
                table: "DocumentLineAllocations",
                column: "LotId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_OriginHandlingUnitId",
                table: "DocumentLineAllocations",
                column: "OriginHandlingUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_OriginLocationId",
                table: "DocumentLineAllocations",
                column: "OriginLocationId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_ProductId",
                table: "DocumentLineAllocations",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_UOMId",
                table: "DocumentLineAllocations",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLineAllocations_UpdatedAt",
                table: "DocumentLineAllocations",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_DocumentId",
                table: "DocumentLines",
                column: "DocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_IsDeleted",
                table: "DocumentLines",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_OriginDocumentLineId",
                table: "DocumentLines",
                column: "OriginDocumentLineId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_ProductId",
                table: "DocumentLines",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_UOMId",
                table: "DocumentLines",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentLines_UpdatedAt",
                table: "DocumentLines",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_BOMId",
                table: "Documents",
                column: "BOMId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_CustomerId",
                table: "Documents",
                column: "CustomerId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_DestinationLocationId",
                table: "Documents",
                column: "DestinationLocationId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_DocumentStatusId",
                table: "Documents",
                column: "DocumentStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_DocumentTypeId",
                table: "Documents",
                column: "DocumentTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_DriverId",
                table: "Documents",
                column: "DriverId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_IsDeleted",
                table: "Documents",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_OriginLocationId",
                table: "Documents",
                column: "OriginLocationId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_ProductId",
                table: "Documents",
                column: "ProductId");

            // The RelatedDocumentId index serves the self-reference. When a document is deleted,
            // SQL Server looks up this index to find any other document that still names it as
            // related.
            migrationBuilder.CreateIndex(
                name: "IX_Documents_RelatedDocumentId",
                table: "Documents",
                column: "RelatedDocumentId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_SeriesId",
                table: "Documents",
                column: "SeriesId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_SupplierId",
                table: "Documents",
                column: "SupplierId");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_UpdatedAt",
                table: "Documents",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Documents_VehicleId",
                table: "Documents",
                column: "VehicleId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentStatuses_IsDeleted",
                table: "DocumentStatuses",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentStatuses_UpdatedAt",
                table: "DocumentStatuses",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypeDocumentStatusMappings_DocumentStatusId",
                table: "DocumentTypeDocumentStatusMappings",
                column: "DocumentStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypeDocumentStatusMappings_DocumentTypeId",
                table: "DocumentTypeDocumentStatusMappings",
                column: "DocumentTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypeDocumentStatusMappings_IsDeleted",
                table: "DocumentTypeDocumentStatusMappings",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypeDocumentStatusMappings_UpdatedAt",
                table: "DocumentTypeDocumentStatusMappings",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypes_IsDeleted",
                table: "DocumentTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_DocumentTypes_UpdatedAt",
                table: "DocumentTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Drivers_EmployeeId",
                table: "Drivers",
                column: "EmployeeId");

            migrationBuilder.CreateIndex(
                name: "IX_Drivers_IsDeleted",
                table: "Drivers",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Drivers_UpdatedAt",
                table: "Drivers",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Drivers_VehicleId",
                table: "Drivers",
                column: "VehicleId");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductionSystemMappings_IsDeleted",
                table: "EggGraderProductionSystemMappings",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductionSystemMappings_UpdatedAt",
                table: "EggGraderProductionSystemMappings",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraders_IsDeleted",
                table: "EggGraders",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraders_UpdatedAt",
                table: "EggGraders",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderTypes_IsDeleted",
                table: "EggGraderTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderTypes_UpdatedAt",
                table: "EggGraderTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_EggGrades_IsDeleted",
                table: "EggGrades",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggGrades_UpdatedAt",
                table: "EggGrades",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_EggProductionSystems_IsDeleted",
                table: "EggProductionSystems",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggProductionSystems_UpdatedAt",
                table: "EggProductionSystems",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_EggSizes_IsDeleted",
                table: "EggSizes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_EggSizes_UpdatedAt",
                table: "EggSizes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Employees_IsDeleted",
                table: "Employees",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Employees_UpdatedAt",
                table: "Employees",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Employees_UserId",
                table: "Employees",
                column: "UserId");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnits_IsDeleted",
                table: "HandlingUnits",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnits_SeriesId",
                table: "HandlingUnits",
                column: "SeriesId");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnits_UpdatedAt",
                table: "HandlingUnits",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnitTypes_IsDeleted",
                table: "HandlingUnitTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_HandlingUnitTypes_UpdatedAt",
                table: "HandlingUnitTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Locations_CountryId",
                table: "Locations",
                column: "CountryId");

            migrationBuilder.CreateIndex(
                name: "IX_Locations_IsDeleted",
                table: "Locations",
                column: "IsDeleted");

            // The ParentId index lets SQL Server find a location's children directly. That lookup
            // also backs the NO ACTION check that blocks deleting a parent location which still
            // has children.
            migrationBuilder.CreateIndex(
                name: "IX_Locations_ParentId",
                table: "Locations",
                column: "ParentId");

            migrationBuilder.CreateIndex(
                name: "IX_Locations_TypeId",
                table: "Locations",
                column: "TypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Locations_UpdatedAt",
                table: "Locations",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_LocationTypes_IsDeleted",
                table: "LocationTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_LocationTypes_UpdatedAt",
                table: "LocationTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Lots_EggProductionSystemId",
                table: "Lots",
                column: "EggProductionSystemId");

            migrationBuilder.CreateIndex(
                name: "IX_Lots_IsDeleted",
                table: "Lots",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Lots_LotTypeId",
                table: "Lots",
                column: "LotTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Lots_ProductId",
                table: "Lots",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_Lots_SeriesId",
                table: "Lots",
                column: "SeriesId");

            migrationBuilder.CreateIndex(
                name: "IX_Lots_UpdatedAt",
                table: "Lots",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_LotTypes_IsDeleted",
                table: "LotTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_LotTypes_UpdatedAt",
                table: "LotTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductCategories_IsDeleted",
                table: "ProductCategories",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductCategories_UpdatedAt",
                table: "ProductCategories",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductEggSizeMappings_EggSizeId",
                table: "ProductEggSizeMappings",
                column: "EggSizeId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductEggSizeMappings_IsDeleted",
                table: "ProductEggSizeMappings",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductEggSizeMappings_ProductId",
                table: "ProductEggSizeMappings",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductEggSizeMappings_UpdatedAt",
                table: "ProductEggSizeMappings",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionStates_IsDeleted",
                table: "ProductionStates",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductionStates_UpdatedAt",
                table: "ProductionStates",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Products_ActivityStatusId",
                table: "Products",
                column: "ActivityStatusId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_CategoryId",
                table: "Products",
                column: "CategoryId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_EggGradeId",
                table: "Products",
                column: "EggGradeId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_EggProductionSystemId",
                table: "Products",
                column: "EggProductionSystemId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_EggSizeId",
                table: "Products",
                column: "EggSizeId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_IsDeleted",
                table: "Products",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Products_ProductTypeId",
                table: "Products",
                column: "ProductTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_UOMId",
                table: "Products",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_Products_UpdatedAt",
                table: "Products",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductSuppliers_IsDeleted",
                table: "ProductSuppliers",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductSuppliers_ProductId",
                table: "ProductSuppliers",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductSuppliers_SupplierId",
                table: "ProductSuppliers",
                column: "SupplierId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductSuppliers_UpdatedAt",
                table: "ProductSuppliers",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_ProductTypes_IsDeleted",
                table: "ProductTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_ProductTypes_UpdatedAt",
                table: "ProductTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Series_IsDeleted",
                table: "Series",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Series_UpdatedAt",
                table: "Series",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierProductTypes_IsDeleted",
                table: "SupplierProductTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierProductTypes_ProductTypeId",
                table: "SupplierProductTypes",
                column: "ProductTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierProductTypes_SupplierId",
                table: "SupplierProductTypes",
                column: "SupplierId");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierProductTypes_UpdatedAt",
                table: "SupplierProductTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Suppliers_CountryId",
                table: "Suppliers",
                column: "CountryId");

            migrationBuilder.CreateIndex(
                name: "IX_Suppliers_IsDeleted",
                table: "Suppliers",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Suppliers_UpdatedAt",
                table: "Suppliers",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalPrinters_IsDeleted",
                table: "TerminalPrinters",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalPrinters_TerminalId",
                table: "TerminalPrinters",
                column: "TerminalId");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalPrinters_UpdatedAt",
                table: "TerminalPrinters",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_IsDeleted",
                table: "Terminals",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_LocationId",
                table: "Terminals",
                column: "LocationId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_SeriesId",
                table: "Terminals",
                column: "SeriesId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_TerminalTemplateId",
                table: "Terminals",
                column: "TerminalTemplateId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_TerminalTypeId",
                table: "Terminals",
                column: "TerminalTypeId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_UpdatedAt",
                table: "Terminals",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalScreens_IsDeleted",
                table: "TerminalScreens",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalScreens_UpdatedAt",
                table: "TerminalScreens",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalStates_IsDeleted",
                table: "TerminalStates",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalStates_UpdatedAt",
                table: "TerminalStates",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplates_IsDeleted",
                table: "TerminalTemplates",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplates_UpdatedAt",
                table: "TerminalTemplates",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplateScreens_IsDeleted",
                table: "TerminalTemplateScreens",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplateScreens_TerminalScreenId",
                table: "TerminalTemplateScreens",
                column: "TerminalScreenId");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplateScreens_TerminalTemplateId",
                table: "TerminalTemplateScreens",
                column: "TerminalTemplateId");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTemplateScreens_UpdatedAt",
                table: "TerminalTemplateScreens",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTypes_IsDeleted",
                table: "TerminalTypes",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_TerminalTypes_UpdatedAt",
                table: "TerminalTypes",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_UOM_IsDeleted",
                table: "UOM",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_UOM_UpdatedAt",
                table: "UOM",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_UOMCategories_IsDeleted",
                table: "UOMCategories",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_UOMCategories_UpdatedAt",
                table: "UOMCategories",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Users_IsDeleted",
                table: "Users",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Users_UpdatedAt",
                table: "Users",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_Vehicles_IsDeleted",
                table: "Vehicles",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_Vehicles_UpdatedAt",
                table: "Vehicles",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_VersionInfos_IsDeleted",
                table: "VersionInfos",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_VersionInfos_UpdatedAt",
                table: "VersionInfos",
                column: "UpdatedAt");

            // CreateOtherProductTables runs last, after all the model tables, seed rows and
            // indexes. None of the tables it makes has a foreign key to or from a model table, so
            // its position in Up only has to match Down, which removes these tables first.
            CreateOtherProductTables(migrationBuilder);
        }

        // Tables of another product, as 20250414125947_FixCodeUniqueIndexInTerminalType and
        // 20250530040018_UpdatePackagingMaterialAllocationStockMovementType expect to find them (each column they alter,
        // with its old comment); AlignWithModel drops them again. Their `locations` is this model's `Locations` on a
        // server with the usual case-insensitive collation.
        internal static readonly string[] OtherProductTables =
        {
            "version", "user", "tran_type", "subscribe", "printers", "prefix_data", "platform_user", "payment_option",
            "outlet_user", "merchant_biller", "master_policies", "master_fee", "machine_otp", "host_fee", "help_media",
            "feature", "merchant_terminal", "file_upload", "file_info", "fees_tran_type", "fee_type", "fee_setup_temp",
            "fee_master", "external_login", "device_token", "currency", "country", "config", "commproduct", "commclass",
            "cms", "merchant_terminal_type", "tran_detail", "user_invite", "terminal_product", "tran_type_physical",
            "transaction_param", "tran_info", "transaction", "transaction_param_format", "transaction_param_option",
            "urls_role", "user_role", "voucher_code", "voucher_code_deleted", "z_activity_log", "z_authorization",
            "z_merchant_biller", "z_outlet_biller", "z_role_action", "StockMovementTypes", "PackagingStocks"
        };

        /// <summary>
        /// The method uses nothing but the builder it receives and the OtherProductTables array.
        /// The loop has to come before the AlterTable and AddColumn calls, because those calls
        /// target tables the loop creates, such as merchant_terminal, tran_type, tran_detail and
        /// transaction_param. Calling them first would fail, since those tables would not exist
        /// yet.
        /// </summary>
        internal static void CreateOtherProductTables(MigrationBuilder migrationBuilder)
        {
            // The last two get their own columns below.
            foreach (var name in OtherProductTables[..^2])
            {
                // Each loop table gets a single nullable int column named Id. No constraints
                // lambda is passed, so none of them has a primary key. The array holds 52 names,
                // and [..^2] takes indices 0 to 49, so the loop creates 50 tables. EF's SQL Server
                // generator wraps identifiers in brackets, so names that are T-SQL reserved words,
                // such as user and transaction, still work as table names.
                migrationBuilder.CreateTable(
                    name: name,
                    columns: table => new
                    {
                        Id = table.Column<int>(type: "int", nullable: true)
                    });
            }

            // AlterTable with only a comment changes no columns. On SQL Server, EF stores the
            // comment as the table's MS_Description extended property. It must run after the loop
            // has created merchant_terminal.
            migrationBuilder.AlterTable(
                name: "merchant_terminal",
                comment: "One one most used, stores terminal information");

            // The new code column is nvarchar(50) with maxLength 50, which matches its store type,
            // and it is nullable. Because it is nullable, the ALTER TABLE succeeds even when rows
            // already exist, since SQL Server can fill them with null. A value longer than 50
            // characters is rejected on insert.
            migrationBuilder.AddColumn<string>(
                name: "code",
                table: "tran_type",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            // decimal(10,0) has precision 10 and scale 0, so share_amt holds whole numbers of up
            // to ten digits, with 9999999999 as the largest. Storing 12.5 is rounded to a whole
            // number by SQL Server. The comment argument is written as this column's
            // MS_Description property.
            migrationBuilder.AddColumn<decimal>(
                name: "share_amt",
                table: "tran_detail",
                type: "decimal(10,0)",
                precision: 10,
                nullable: true,
                comment: "CASH-IN,CASH-OUT commission");

            // char(3) is fixed-length. A two-letter value is padded with one trailing space, and a
            // four-letter value is refused with a truncation error. Like the other added columns,
            // it is nullable, so existing rows take null.
            migrationBuilder.AddColumn<string>(
                name: "currency_eme",
                table: "tran_detail",
                type: "char(3)",
                maxLength: 3,
                nullable: true,
                comment: "Should have been here instead of maka_transaction");

            // transaction_param gains a nullable uniqueidentifier column with a description. No
            // foreign key is declared on it, so any Guid, or null, is accepted.
            migrationBuilder.AddColumn<Guid>(
                name: "tran_type_physical_id",
                table: "transaction_param",
                type: "uniqueidentifier",
                nullable: true,
                comment: "Derived from transaction type master");

            // StockMovementTypes sits in OtherProductTables, but the loop skips it, so its columns
            // are declared here in full. DefaultSign is smallint, a C# short with a range of
            // -32768 to 32767. No constraints lambda is given, so Id, though non-null, is not a
            // primary key, and duplicate Ids are accepted.
            migrationBuilder.CreateTable(
                name: "StockMovementTypes",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DefaultSign = table.Column<short>(type: "smallint", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    LastUpdatedBy = table.Column<string>(type: "nvarchar(max)", nullable: true)
                });

            // PackagingStocks.Date is a DateOnly mapped to SQL Server date, which stores no time
            // of day. Id is a non-null uniqueidentifier but, as with the other tables here, it is
            // not declared as a key.
            migrationBuilder.CreateTable(
                name: "PackagingStocks",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreatedBy = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Date = table.Column<DateOnly>(type: "date", nullable: false)
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The other product's tables, made last in Up.
            foreach (var name in OtherProductTables)
            {
                // The loop walks the full array, so it also drops StockMovementTypes and
                // PackagingStocks, which Up built outside its loop. None of these tables has
                // foreign keys, so their order does not matter. DropTable removes the columns
                // added by AddColumn and the descriptions along with each table.
                migrationBuilder.DropTable(
                    name: name);
            }

            // Model tables are dropped in an order where no table still referenced by a remaining
            // foreign key is dropped. The first group, down to VersionInfos, contains only tables
            // that no foreign key points at, so any of them can go first. Each later drop then
            // releases the principals it referenced.
            migrationBuilder.DropTable(
                name: "BOMLines");

            migrationBuilder.DropTable(
                name: "Companies");

            // Dropping DocumentLineAllocations removes nine foreign keys at once. That frees
            // DocumentLines, Documents, HandlingUnits, Locations, Lots, Products and UOM from this
            // table's references, which the later drops of those tables require.
            migrationBuilder.DropTable(
                name: "DocumentLineAllocations");

            migrationBuilder.DropTable(
                name: "DocumentTypeDocumentStatusMappings");

            migrationBuilder.DropTable(
                name: "EggGraderProductionSystemMappings");

            migrationBuilder.DropTable(
                name: "EggGraders");

            migrationBuilder.DropTable(
                name: "EggGraderTypes");

            migrationBuilder.DropTable(
                name: "ProductEggSizeMappings");

            migrationBuilder.DropTable(
                name: "ProductionStates");

            migrationBuilder.DropTable(
                name: "ProductSuppliers");

            migrationBuilder.DropTable(
                name: "SupplierProductTypes");

            migrationBuilder.DropTable(
                name: "TerminalPrinters");

            migrationBuilder.DropTable(
                name: "TerminalStates");

            migrationBuilder.DropTable(
                name: "TerminalTemplateScreens");

            migrationBuilder.DropTable(
                name: "UOMCategories");

            migrationBuilder.DropTable(
                name: "VersionInfos");

            // The only remaining reference to DocumentLines is its own OriginDocumentLineId, and a
            // self-reference does not block DropTable. Once DocumentLines is gone, the last table
            // pointing at Documents has been removed.
            migrationBuilder.DropTable(
                name: "DocumentLines");

            migrationBuilder.DropTable(
                name: "HandlingUnits");

            migrationBuilder.DropTable(
                name: "Lots");

            migrationBuilder.DropTable(
                name: "Terminals");

            migrationBuilder.DropTable(
                name: "TerminalScreens");

            // Documents goes after its lines and allocations. Its twelve foreign keys then stop
            // blocking BOMs, Customers, DocumentStatuses, DocumentTypes, Drivers, Locations,
            // Products, Series, Suppliers and Vehicles. Moving DropTable("Customers") above this
            // line would fail, because FK_Documents_Customers_CustomerId would still exist.
            migrationBuilder.DropTable(
                name: "Documents");

            migrationBuilder.DropTable(
                name: "LotTypes");

            migrationBuilder.DropTable(
                name: "TerminalTemplates");

            migrationBuilder.DropTable(
                name: "TerminalTypes");

            // BOMs can go only after both BOMLines and Documents, the two tables that reference
            // it. Dropping it then removes one of the references to Products and ActivityStatuses.
            migrationBuilder.DropTable(
                name: "BOMs");

            migrationBuilder.DropTable(
                name: "Customers");

            migrationBuilder.DropTable(
                name: "DocumentStatuses");

            migrationBuilder.DropTable(
                name: "DocumentTypes");

            migrationBuilder.DropTable(
                name: "Drivers");

            // By this point, Terminals, Documents and DocumentLineAllocations, the other tables
            // that reference Locations, are already gone, and ParentId refers only to Locations
            // itself. Dropping Locations in turn releases LocationTypes and Countries.
            migrationBuilder.DropTable(
                name: "Locations");

            migrationBuilder.DropTable(
                name: "Series");

            migrationBuilder.DropTable(
                name: "Suppliers");

            migrationBuilder.DropTable(
                name: "HandlingUnitTypes");

            // Products is dropped only after all eight tables that reference it: BOMs, Lots,
            // ProductEggSizeMappings, ProductSuppliers, BOMLines, Documents, DocumentLines and
            // DocumentLineAllocations. Dropping it then frees its seven lookup principals.
            migrationBuilder.DropTable(
                name: "Products");

            // Employees has to follow Drivers, which held the only foreign key into it. Dropping
            // Employees in turn removes the one reference to Users.
            migrationBuilder.DropTable(
                name: "Employees");

            migrationBuilder.DropTable(
                name: "Vehicles");

            migrationBuilder.DropTable(
                name: "LocationTypes");

            migrationBuilder.DropTable(
                name: "Countries");

            // From here on, every remaining table has no foreign keys of its own and no dependents
            // left. The rest of Down can therefore run in any order. The rows seeded in Up
            // disappear with their tables, so Down needs no separate data deletes.
            migrationBuilder.DropTable(
                name: "ActivityStatuses");

            migrationBuilder.DropTable(
                name: "EggGrades");

            migrationBuilder.DropTable(
                name: "EggProductionSystems");

            migrationBuilder.DropTable(
                name: "EggSizes");

            migrationBuilder.DropTable(
                name: "ProductCategories");

            migrationBuilder.DropTable(
                name: "ProductTypes");

            migrationBuilder.DropTable(
                name: "UOM");

            // Users goes last because Employees, its only dependent, has already been dropped.
            // After this call, none of the tables that Up created remain.
            migrationBuilder.DropTable(
                name: "Users");
        }
    }
}
