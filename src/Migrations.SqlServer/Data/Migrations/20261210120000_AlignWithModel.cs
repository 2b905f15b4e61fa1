/*
 * Brings the SQL Server schema in line with the current model. PackagingMaterialAllocations loses
 * its pack spec, material and product snapshot columns and gains a base quantity, a UOM snapshot,
 * a stock movement type and a deletion time. PackSpecMaterials loses its type, PackSpecs.Code
 * loses its index, four seeded document types get AffectsStock set, and the other product's tables
 * from InitialCreate are dropped. Down rebuilds those tables through InitialCreate and the
 * operations of FixCodeUniqueIndexInTerminalType, and empties the allocations before putting back
 * the old required columns. In both directions, foreign keys and indexes are removed before the
 * columns they use and are added only after those columns exist.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20261210120000_AlignWithModel")]
    public partial class AlignWithModel : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The UOM foreign key is dropped only so it can be added again below with Restrict.
            // Down gives it Cascade, so under Up deleting a UOM that allocations still reference
            // is refused instead of deleting them.
            migrationBuilder.DropForeignKey(
                name: "FK_PackagingMaterialAllocations_UOM_UOMId",
                table: "PackagingMaterialAllocations");

            // This key and the pack spec key next are dropped, then their indexes, because SQL
            // Server will not drop the PackSpecId and PackSpecMaterialId columns while a
            // constraint or index depends on them.
            migrationBuilder.DropForeignKey(
                name: "FK_PackagingMaterialAllocations_PackSpecMaterials_PackSpecMaterialId",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropForeignKey(
                name: "FK_PackagingMaterialAllocations_PackSpecs_PackSpecId",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropIndex(
                name: "IX_PackagingMaterialAllocations_PackSpecId",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropIndex(
                name: "IX_PackagingMaterialAllocations_PackSpecMaterialId",
                table: "PackagingMaterialAllocations");

            // This index must go before Code becomes nvarchar(max) below, because SQL Server
            // cannot use an nvarchar(max) column as an index key.
            migrationBuilder.DropIndex(
                name: "IX_PackSpecs_Code",
                table: "PackSpecs");

            // The values in this and the following dropped columns are lost; Down adds the columns
            // back empty, not with their data.
            migrationBuilder.DropColumn(
                name: "PackSpecId",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "PackSpecMaterialId",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "ProductCode",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "ProductName",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "UOMSafetyFactor",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "ActualQuantity",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "Status",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "PackagingMaterialAllocations");

            // This drops the column that AddPackSpecMaterialTypeToPackSpecMaterial added, along
            // with its values.
            migrationBuilder.DropColumn(
                name: "PackSpecMaterialType",
                table: "PackSpecMaterials");

            // ProductId becomes optional, and existing values stay as they are.
            migrationBuilder.AlterColumn<Guid>(
                name: "ProductId",
                table: "PackagingMaterialAllocations",
                type: "uniqueidentifier",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // Code widens to nvarchar(max), which is possible only because its index was dropped
            // above.
            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "PackSpecs",
                type: "nvarchar(max)",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(450)",
                oldNullable: true);

            // Existing allocations get 0 here and for UOMFactor, since nothing is carried over
            // from the dropped columns.
            migrationBuilder.AddColumn<double>(
                name: "BaseQuantity",
                table: "PackagingMaterialAllocations",
                type: "float",
                nullable: false,
                defaultValue: 0.0);

            // This column and the other nullable ones added below start as NULL on existing rows.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeletedAt",
                table: "PackagingMaterialAllocations",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "StockMovementType",
                table: "PackagingMaterialAllocations",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UOMAbbreviation",
                table: "PackagingMaterialAllocations",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "UOMFactor",
                table: "PackagingMaterialAllocations",
                type: "float",
                nullable: false,
                defaultValue: 0.0);

            migrationBuilder.AddColumn<string>(
                name: "UOMName",
                table: "PackagingMaterialAllocations",
                type: "nvarchar(max)",
                nullable: true);

            // The key is added back on the same UOMId column with Restrict, after all the column
            // changes.
            migrationBuilder.AddForeignKey(
                name: "FK_PackagingMaterialAllocations_UOM_UOMId",
                table: "PackagingMaterialAllocations",
                column: "UOMId",
                principalTable: "UOM",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // This call and the next three set AffectsStock to true for four seeded document
            // types, chosen by their fixed keys; Down sets the same four back to false.
            migrationBuilder.UpdateData(
                table: "DocumentTypes",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("5e0d5a7a-0002-4000-8000-000000000001") },
                columns: new[] { "AffectsStock" },
                columnTypes: new[] { "bit" },
                values: new object[] { true });

            migrationBuilder.UpdateData(
                table: "DocumentTypes",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("5e0d5a7a-0002-4000-8000-000000000002") },
                columns: new[] { "AffectsStock" },
                columnTypes: new[] { "bit" },
                values: new object[] { true });

            migrationBuilder.UpdateData(
                table: "DocumentTypes",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("5e0d5a7a-0002-4000-8000-000000000003") },
                columns: new[] { "AffectsStock" },
                columnTypes: new[] { "bit" },
                values: new object[] { true });

            migrationBuilder.UpdateData(
                table: "DocumentTypes",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("5e0d5a7a-0002-4000-8000-000000000005") },
                columns: new[] { "AffectsStock" },
                columnTypes: new[] { "bit" },
                values: new object[] { true });

            // The other product's tables that InitialCreate made for two of its migrations are not part of this model.
            foreach (var name in InitialCreate.OtherProductTables)
            {
                // Each listed table is removed with a plain DROP TABLE, which SQL Server rejects
                // if the table does not exist.
                migrationBuilder.DropTable(
                    name: name);
            }

            // With only oldComment given, Locations ends up with no comment. Down gets the comment
            // back by replaying FixCodeUniqueIndexInTerminalType.
            migrationBuilder.AlterTable(
                name: "Locations",
                oldComment: "Table to host locations including hierarchical ones via value of type related to value");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The other product's tables again, as InitialCreate made them and FixCodeUniqueIndexInTerminalType altered them
            // (with the comment it gives `locations`).
            InitialCreate.CreateOtherProductTables(migrationBuilder);
            // That migration's Up operations are added to this builder, so they run in the same
            // batch after the tables above are recreated. The call order matters because those
            // operations alter the recreated tables.
            migrationBuilder.Operations.AddRange(new FixCodeUniqueIndexInTerminalType().UpOperations);

            // AffectsStock goes back to false for the same four document types that Up set to
            // true.
            migrationBuilder.UpdateData(
                table: "DocumentTypes",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("5e0d5a7a-0002-4000-8000-000000000001") },
                columns: new[] { "AffectsStock" },
                columnTypes: new[] { "bit" },
                values: new object[] { false });

            migrationBuilder.UpdateData(
                table: "DocumentTypes",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("5e0d5a7a-0002-4000-8000-000000000002") },
                columns: new[] { "AffectsStock" },
                columnTypes: new[] { "bit" },
                values: new object[] { false });

            migrationBuilder.UpdateData(
                table: "DocumentTypes",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("5e0d5a7a-0002-4000-8000-000000000003") },
                columns: new[] { "AffectsStock" },
                columnTypes: new[] { "bit" },
                values: new object[] { false });

            migrationBuilder.UpdateData(
                table: "DocumentTypes",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("5e0d5a7a-0002-4000-8000-000000000005") },
                columns: new[] { "AffectsStock" },
                columnTypes: new[] { "bit" },
                values: new object[] { false });

            // The UOM key is dropped here and added back at the end with Cascade instead of Up's
            // Restrict.
            migrationBuilder.DropForeignKey(
                name: "FK_PackagingMaterialAllocations_UOM_UOMId",
                table: "PackagingMaterialAllocations");

            // The base quantity, deletion time, movement type and UOM snapshot values are lost
            // with these columns.
            migrationBuilder.DropColumn(
                name: "BaseQuantity",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "DeletedAt",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "StockMovementType",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "UOMAbbreviation",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "UOMFactor",
                table: "PackagingMaterialAllocations");

            migrationBuilder.DropColumn(
                name: "UOMName",
                table: "PackagingMaterialAllocations");

            // Allocations made since have no pack spec or material, nor maybe a product, for the earlier columns.
            migrationBuilder.Sql("DELETE FROM [PackagingMaterialAllocations];");

            // ProductId becomes required again. This succeeds only because the table was emptied
            // just above, since any NULL ProductId would make the ALTER fail.
            migrationBuilder.AlterColumn<Guid>(
                name: "ProductId",
                table: "PackagingMaterialAllocations",
                type: "uniqueidentifier",
                nullable: false,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);

            // Code narrows back to nvarchar(450) so the index at the end can be built on it; a
            // stored code longer than 450 characters makes this ALTER fail.
            migrationBuilder.AlterColumn<string>(
                name: "Code",
                table: "PackSpecs",
                type: "nvarchar(450)",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(max)",
                oldNullable: true);

            // This default and the others below only satisfy NOT NULL while the column is added;
            // with the table empty, no row takes them before the foreign keys are added at the
            // end.
            migrationBuilder.AddColumn<Guid>(
                name: "PackSpecId",
                table: "PackagingMaterialAllocations",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "PackSpecMaterialId",
                table: "PackagingMaterialAllocations",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // The product snapshot columns return as required text and may not be NULL.
            migrationBuilder.AddColumn<string>(
                name: "ProductCode",
                table: "PackagingMaterialAllocations",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "ProductName",
                table: "PackagingMaterialAllocations",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // The safety factor and actual quantity return as required floats.
            migrationBuilder.AddColumn<double>(
                name: "UOMSafetyFactor",
                table: "PackagingMaterialAllocations",
                type: "float",
                nullable: false,
                defaultValue: 0.0);

            migrationBuilder.AddColumn<double>(
                name: "ActualQuantity",
                table: "PackagingMaterialAllocations",
                type: "float",
                nullable: false,
                defaultValue: 0.0);

            // Status and UpdatedBy return as nullable columns.
            migrationBuilder.AddColumn<int>(
                name: "Status",
                table: "PackagingMaterialAllocations",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "UpdatedBy",
                table: "PackagingMaterialAllocations",
                type: "uniqueidentifier",
                nullable: true);

            // The column returns with 0 for every material; the values it held before Up are not
            // recovered.
            migrationBuilder.AddColumn<int>(
                name: "PackSpecMaterialType",
                table: "PackSpecMaterials",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // The indexes are recreated only after their columns exist again.
            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_PackSpecId",
                table: "PackagingMaterialAllocations",
                column: "PackSpecId");

            migrationBuilder.CreateIndex(
                name: "IX_PackagingMaterialAllocations_PackSpecMaterialId",
                table: "PackagingMaterialAllocations",
                column: "PackSpecMaterialId");

            // This index on Code is non-unique, and it fits because Code was narrowed above.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecs_Code",
                table: "PackSpecs",
                column: "Code");

            // Cascade here means that under the old schema, deleting a UOM also deletes its
            // allocations, unlike Up's Restrict.
            migrationBuilder.AddForeignKey(
                name: "FK_PackagingMaterialAllocations_UOM_UOMId",
                table: "PackagingMaterialAllocations",
                column: "UOMId",
                principalTable: "UOM",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // With no onDelete given, EF uses NoAction for this key and the next one.
            migrationBuilder.AddForeignKey(
                name: "FK_PackagingMaterialAllocations_PackSpecMaterials_PackSpecMaterialId",
                table: "PackagingMaterialAllocations",
                column: "PackSpecMaterialId",
                principalTable: "PackSpecMaterials",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_PackagingMaterialAllocations_PackSpecs_PackSpecId",
                table: "PackagingMaterialAllocations",
                column: "PackSpecId",
                principalTable: "PackSpecs",
                principalColumn: "Id");
        }
    }
}
