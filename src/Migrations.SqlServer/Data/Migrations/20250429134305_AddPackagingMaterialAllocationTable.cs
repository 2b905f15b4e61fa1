/*
 * Moves the pack-specification tables to plural names and adds a PackagingMaterialAllocations
 * table that references them. Up first drops every foreign key and primary key tied to the three
 * old tables. It then renames the tables and their indexes and restores the primary keys under the
 * new names. Next it creates the new table with its keys and indexes, and finally re-adds the ten
 * foreign keys under names that match the plural tables. The order matters because SQL Server will
 * not drop a primary key that a foreign key still references, and a new foreign key needs a
 * primary key on its target column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;
using System;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250429134305_AddPackagingMaterialAllocationTable")]
    public partial class AddPackagingMaterialAllocationTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The first ten steps remove every foreign key whose name carries an old table name,
            // whether that table is the dependent or the principal side. This one, from PackSpec
            // to HandlingUnitTypes, blocks no later drop; it is removed only so it can return at
            // the end as FK_PackSpecs_HandlingUnitTypes_HandlingUnitTypeId.
            migrationBuilder.DropForeignKey(
                name: "FK_PackSpec_HandlingUnitTypes_HandlingUnitTypeId",
                table: "PackSpec");

            // References PK_PackSpec, so leaving it in place would make the DropPrimaryKey on
            // PackSpec below fail.
            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecMaterial_PackSpec_PackSpecId",
                table: "PackSpecMaterial");

            // The four remaining PackSpecMaterial keys point at Products and UOM, not at a table
            // being renamed, but their names still carry the singular prefix, so they are dropped
            // to be recreated under plural names.
            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecMaterial_Products_ProductId",
                table: "PackSpecMaterial");

            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecMaterial_Products_SeparatorProductId",
                table: "PackSpecMaterial");

            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecMaterial_UOM_SeparatorUOMId",
                table: "PackSpecMaterial");

            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecMaterial_UOM_UOMId",
                table: "PackSpecMaterial");

            // The second key that depends on PK_PackSpec; with this and the PackSpecMaterial one
            // gone, nothing references the PackSpec primary key any more.
            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecProduct_PackSpec_PackSpecId",
                table: "PackSpecProduct");

            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecProduct_Products_ProductId",
                table: "PackSpecProduct");

            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecProduct_UOM_QuantityUOMId",
                table: "PackSpecProduct");

            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecProduct_UOM_TotalQuantityUOMId",
                table: "PackSpecProduct");

            // Primary keys are dropped only after all ten foreign keys are gone. Renaming a table
            // on SQL Server keeps its constraint names, so the keys are dropped here and re-added
            // after the rename to get names built from the plural table names.
            migrationBuilder.DropPrimaryKey(
                name: "PK_PackSpecProduct",
                table: "PackSpecProduct");

            migrationBuilder.DropPrimaryKey(
                name: "PK_PackSpecMaterial",
                table: "PackSpecMaterial");

            migrationBuilder.DropPrimaryKey(
                name: "PK_PackSpec",
                table: "PackSpec");

            // A rename keeps rows, columns and indexes in place, so existing data survives; only
            // statements that name the singular tables stop resolving after this step.
            migrationBuilder.RenameTable(
                name: "PackSpecProduct",
                newName: "PackSpecProducts");

            migrationBuilder.RenameTable(
                name: "PackSpecMaterial",
                newName: "PackSpecMaterials");

            migrationBuilder.RenameTable(
                name: "PackSpec",
                newName: "PackSpecs");

            // Index names follow IX_{table}_{column}, and a table rename does not update them.
            // Each rename only swaps the singular prefix for the plural one so the database
            // matches the names the model expects; the indexed columns stay the same.
            migrationBuilder.RenameIndex(
                name: "IX_PackSpecProduct_UpdatedAt",
                table: "PackSpecProducts",
                newName: "IX_PackSpecProducts_UpdatedAt");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecProduct_TotalQuantityUOMId",
                table: "PackSpecProducts",
                newName: "IX_PackSpecProducts_TotalQuantityUOMId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecProduct_QuantityUOMId",
                table: "PackSpecProducts",
                newName: "IX_PackSpecProducts_QuantityUOMId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecProduct_ProductId",
                table: "PackSpecProducts",
                newName: "IX_PackSpecProducts_ProductId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecProduct_PackSpecId",
                table: "PackSpecProducts",
                newName: "IX_PackSpecProducts_PackSpecId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecProduct_IsDeleted",
                table: "PackSpecProducts",
                newName: "IX_PackSpecProducts_IsDeleted");

            // The same prefix swap for the seven PackSpecMaterials indexes, one per column,
            // including both the material and separator product and unit columns.
            migrationBuilder.RenameIndex(
                name: "IX_PackSpecMaterial_UpdatedAt",
                table: "PackSpecMaterials",
                newName: "IX_PackSpecMaterials_UpdatedAt");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecMaterial_UOMId",
                table: "PackSpecMaterials",
                newName: "IX_PackSpecMaterials_UOMId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecMaterial_SeparatorUOMId",
                table: "PackSpecMaterials",
                newName: "IX_PackSpecMaterials_SeparatorUOMId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecMaterial_SeparatorProductId",
                table: "PackSpecMaterials",
                newName: "IX_PackSpecMaterials_SeparatorProductId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecMaterial_ProductId",
                table: "PackSpecMaterials",
                newName: "IX_PackSpecMaterials_ProductId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecMaterial_PackSpecId",
                table: "PackSpecMaterials",
                newName: "IX_PackSpecMaterials_PackSpecId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpecMaterial_IsDeleted",
                table: "PackSpecMaterials",
                newName: "IX_PackSpecMaterials_IsDeleted");

            // The four PackSpecs indexes, on UpdatedAt, IsDeleted, HandlingUnitTypeId and Code,
            // keep their definitions; whatever uniqueness the Code index had is untouched by the
            // rename.
            migrationBuilder.RenameIndex(
                name: "IX_PackSpec_UpdatedAt",
                table: "PackSpecs",
                newName: "IX_PackSpecs_UpdatedAt");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpec_IsDeleted",
                table: "PackSpecs",
                newName: "IX_PackSpecs_IsDeleted");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpec_HandlingUnitTypeId",
                table: "PackSpecs",
                newName: "IX_PackSpecs_HandlingUnitTypeId");

            migrationBuilder.RenameIndex(
                name: "IX_PackSpec_Code",
                table: "PackSpecs",
                newName: "IX_PackSpecs_Code");

            // The primary keys come back on the same Id column under the new names. They must
            // exist before CreateTable below, because its foreign keys to PackSpecs and
            // PackSpecMaterials need a primary key on the referenced Id.
            migrationBuilder.AddPrimaryKey(
                name: "PK_PackSpecProducts",
                table: "PackSpecProducts",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_PackSpecMaterials",
                table: "PackSpecMaterials",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_PackSpecs",
                table: "PackSpecs",
                column: "Id");

            // The new table starts empty, so its non-nullable columns need no defaults. Every
            // insert must supply Id, PackSpecId, PackSpecMaterialId, ProductId, Quantity,
            // UOMSafetyFactor, ActualQuantity, ProductCode, ProductName, CreatedAt, UpdatedAt and
            // IsDeleted. ProductCode and ProductName are plain text next to ProductId, so no
            // constraint changes them when the product row changes. UpdatedBy has no foreign key.
            migrationBuilder.CreateTable(
                name: "PackagingMaterialAllocations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PackSpecId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PackSpecMaterialId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Quantity = table.Column<double>(type: "float", nullable: false),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProductCode = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    ProductName = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    UOMSafetyFactor = table.Column<double>(type: "float", nullable: false),
                    ActualQuantity = table.Column<double>(type: "float", nullable: false),
                    LotId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    UOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    OriginHandlingUnitId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DestinationHandlingUnitId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    OriginLocationId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DestinationLocationId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Status = table.Column<int>(type: "int", nullable: true),
                    DocumentId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    UpdatedBy = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // Id is the only key column and has no database default here, so each row's
                    // Guid has to come from the inserting code.
                    table.PrimaryKey("PK_PackagingMaterialAllocations", x => x.Id);
                    // Every key in this table except the one to UOM leaves onDelete at its
                    // default, NoAction. Deleting a referenced document, handling unit, location,
                    // lot, pack specification, material or product therefore fails while an
                    // allocation still points at it. A null DocumentId lets an allocation exist
                    // without a document.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Documents_DocumentId",
                        column: x => x.DocumentId,
                        principalTable: "Documents",
                        principalColumn: "Id");
                    // Origin and destination reference HandlingUnits through separate columns and
                    // constraints, so a row may name two different units, the same unit twice, or
                    // leave either one null.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_HandlingUnits_DestinationHandlingUnitId",
                        column: x => x.DestinationHandlingUnitId,
                        principalTable: "HandlingUnits",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_HandlingUnits_OriginHandlingUnitId",
                        column: x => x.OriginHandlingUnitId,
                        principalTable: "HandlingUnits",
                        principalColumn: "Id");
                    // Locations follow the same origin and destination pattern as handling units,
                    // with both columns nullable and checked independently.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Locations_DestinationLocationId",
                        column: x => x.DestinationLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Locations_OriginLocationId",
                        column: x => x.OriginLocationId,
                        principalTable: "Locations",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Lots_LotId",
                        column: x => x.LotId,
                        principalTable: "Lots",
                        principalColumn: "Id");
                    // PackSpecMaterialId and PackSpecId are both non-nullable, so every allocation
                    // must name an existing pack specification and an existing material row.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_PackSpecMaterials_PackSpecMaterialId",
                        column: x => x.PackSpecMaterialId,
                        principalTable: "PackSpecMaterials",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_PackSpecs_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpecs",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id");
                    // Unlike the others, this key cascades: deleting a UOM row deletes every
                    // allocation whose UOMId matches, while rows with a null UOMId are unaffected.
                    table.ForeignKey(
                        name: "FK_PackagingMaterialAllocations_UOM_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // SQL Server does not index foreign key columns on its own, so each of the ten foreign
            // key columns gets an index. This speeds joins and the checks run when a referenced
            // row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_DestinationHandlingUnitId",
                table: "PackagingMaterialAllocations",
                column: "DestinationHandlingUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_DestinationLocationId",
                table: "PackagingMaterialAllocations",
                column: "DestinationLocationId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_DocumentId",
                table: "PackagingMaterialAllocations",
                column: "DocumentId");

            // IsDeleted and UpdatedAt are indexed as on the three renamed tables, letting queries
            // filter by the delete flag or range over update times without a full scan.
            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_IsDeleted",
                table: "PackagingMaterialAllocations",
                column: "IsDeleted");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_LotId",
                table: "PackagingMaterialAllocations",
                column: "LotId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_OriginHandlingUnitId",
                table: "PackagingMaterialAllocations",
                column: "OriginHandlingUnitId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_OriginLocationId",
                table: "PackagingMaterialAllocations",
                column: "OriginLocationId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_PackSpecId",
                table: "PackagingMaterialAllocations",
                column: "PackSpecId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_PackSpecMaterialId",
                table: "PackagingMaterialAllocations",
                column: "PackSpecMaterialId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_ProductId",
                table: "PackagingMaterialAllocations",
                column: "ProductId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_UOMId",
                table: "PackagingMaterialAllocations",
                column: "UOMId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_UpdatedAt",
                table: "PackagingMaterialAllocations",
                column: "UpdatedAt");

            // The ten foreign keys dropped at the start return on the same columns and principal
            // tables but under plural names, and with no onDelete each uses NoAction. SQL Server
            // checks existing rows when a constraint is added, so this step fails if any row
            // points at a missing pack specification, product or unit.
            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecMaterials_PackSpecs_PackSpecId",
                table: "PackSpecMaterials",
                column: "PackSpecId",
                principalTable: "PackSpecs",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecMaterials_Products_ProductId",
                table: "PackSpecMaterials",
                column: "ProductId",
                principalTable: "Products",
                principalColumn: "Id");

            // SeparatorProductId and ProductId both reference Products, just as SeparatorUOMId and
            // UOMId both reference UOM, so each material row holds two independent
            // product-and-unit pairs.
            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecMaterials_Products_SeparatorProductId",
                table: "PackSpecMaterials",
                column: "SeparatorProductId",
                principalTable: "Products",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecMaterials_UOM_SeparatorUOMId",
                table: "PackSpecMaterials",
                column: "SeparatorUOMId",
                principalTable: "UOM",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecMaterials_UOM_UOMId",
                table: "PackSpecMaterials",
                column: "UOMId",
                principalTable: "UOM",
                principalColumn: "Id");

            // PackSpecProducts gets four keys: to its pack specification, to the product, and to
            // two units, one for QuantityUOMId and one for TotalQuantityUOMId.
            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecProducts_PackSpecs_PackSpecId",
                table: "PackSpecProducts",
                column: "PackSpecId",
                principalTable: "PackSpecs",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecProducts_Products_ProductId",
                table: "PackSpecProducts",
                column: "ProductId",
                principalTable: "Products",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecProducts_UOM_QuantityUOMId",
                table: "PackSpecProducts",
                column: "QuantityUOMId",
                principalTable: "UOM",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecProducts_UOM_TotalQuantityUOMId",
                table: "PackSpecProducts",
                column: "TotalQuantityUOMId",
                principalTable: "UOM",
                principalColumn: "Id");

            // The last step restores the one key owned by PackSpecs itself, its link to
            // HandlingUnitTypes, which was dropped first only so it could come back under the
            // plural name.
            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecs_HandlingUnitTypes_HandlingUnitTypeId",
                table: "PackSpecs",
                column: "HandlingUnitTypeId",
                principalTable: "HandlingUnitTypes",
                principalColumn: "Id");
        }
    }
}
