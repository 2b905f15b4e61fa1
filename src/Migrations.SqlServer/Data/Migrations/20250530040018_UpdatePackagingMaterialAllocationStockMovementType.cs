/*
 * Data-only migration for the EF Core AppDbContext on SQL Server: Up adds stock movement type 11
 * and rewrites audit values on seeded rows, and Down reverses each of those changes. Up first
 * inserts the new StockMovementTypes row. It then sets CreatedBy and Date on five PackagingStocks
 * rows found by Guid key, and sets CreatedBy and clears LastUpdatedBy on movement types 1 through
 * 10. Down deletes row 11, restores the earlier CreatedBy on types 1 to 10 in one batched update,
 * and puts back the earlier CreatedBy and a Date one day earlier on the same five packaging rows.
 * No table or column structure changes here, only row values.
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
    [Migration("20250530040018_UpdatePackagingMaterialAllocationStockMovementType")]
    public partial class UpdatePackagingMaterialAllocationStockMovementType : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Adds movement type 11 with Code and Name set to the same text, DisplayOrder equal to
            // its Id, and a negative DefaultSign. The (short) cast boxes the sign as a 16-bit
            // value rather than an int. Down removes this row by the same Id, so the Id here and
            // in the DeleteData call must stay in step.
            migrationBuilder.InsertData(
                table: "StockMovementTypes",
                columns: new[] { "Id", "Code", "DefaultSign", "DisplayOrder", "Name" },
                values: new object[] { 11, "PackagingMaterialAllocationStock", (short)-1, 11, "PackagingMaterialAllocationStock" });

            // Each of the five PackagingStocks updates matches one row by its Guid Id and
            // overwrites only CreatedBy and Date; a Guid with no matching row updates nothing.
            // Down restores these five rows one by one with the same keys, so any key changed here
            // must be changed there too.
            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("770a1655-d6ee-4373-92b1-d202cf42fe51"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "the-system", new DateOnly(2025, 5, 26) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("9c637487-89e8-4cec-9ccf-e5b7bd9a3d35"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "the-system", new DateOnly(2025, 5, 26) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("ce56965b-af4d-4e1a-82fa-87b9a1995588"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "the-system", new DateOnly(2025, 5, 26) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("fd9ad996-b42b-4679-8faa-629e3168f473"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "the-system", new DateOnly(2025, 5, 26) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("fef33206-2c42-4307-bd5f-8415f3c72899"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "the-system", new DateOnly(2025, 5, 26) });

            // Types 1 through 10 each get the same CreatedBy and a null LastUpdatedBy, with one
            // UpdateData per Id. The row inserted above as type 11 is not updated here.
            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 1,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });

            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 2,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });

            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 3,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });

            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 4,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });

            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 5,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });

            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 6,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });

            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 7,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });

            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 8,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });

            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 9,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });

            // Last of the ten per-Id updates. Down reverses all ten in a single batched call keyed
            // on the same Ids 1 to 10.
            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 10,
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                values: new object[] { "the-system", null });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Inverse of Up's InsertData. It is keyed on the int Id column, so only the row Up
            // added is removed, while types 1 to 10 stay and are restored below.
            migrationBuilder.DeleteData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyColumnType: "int",
                keyValue: 11);

            // Batched form of Up's ten per-Id updates. Each row of keyValues is paired by position
            // with the row of values at the same index, so the key {3} gets the third values row.
            // Both arrays must keep ten rows in the same order. The column types are given
            // explicitly as nvarchar(max) for both audit columns. LastUpdatedBy is written back as
            // null, so only CreatedBy differs from what Up wrote.
            migrationBuilder.UpdateData(
                table: "StockMovementTypes",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "int" },
                keyValues: new object[,] { { 1 }, { 2 }, { 3 }, { 4 }, { 5 }, { 6 }, { 7 }, { 8 }, { 9 }, { 10 } },
                columns: new[] { "CreatedBy", "LastUpdatedBy" },
                columnTypes: new[] { "nvarchar(max)", "nvarchar(max)" },
                values: new object[,]
                {
                    { "system", null },
                    { "system", null },
                    { "system", null },
                    { "system", null },
                    { "system", null },
                    { "system", null },
                    { "system", null },
                    { "system", null },
                    { "system", null },
                    { "system", null }
                });

            // Restores the first packaging row: CreatedBy goes back to its earlier value, and Date
            // moves one day earlier than the value Up wrote. Unlike Up, the key and columns carry
            // explicit SQL Server types (uniqueidentifier, nvarchar(max), date).
            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("770a1655-d6ee-4373-92b1-d202cf42fe51") },
                columns: new[] { "CreatedBy", "Date" },
                columnTypes: new[] { "nvarchar(max)", "date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("9c637487-89e8-4cec-9ccf-e5b7bd9a3d35") },
                columns: new[] { "CreatedBy", "Date" },
                columnTypes: new[] { "nvarchar(max)", "date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("ce56965b-af4d-4e1a-82fa-87b9a1995588") },
                columns: new[] { "CreatedBy", "Date" },
                columnTypes: new[] { "nvarchar(max)", "date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("fd9ad996-b42b-4679-8faa-629e3168f473") },
                columns: new[] { "CreatedBy", "Date" },
                columnTypes: new[] { "nvarchar(max)", "date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });

            // Last of the five packaging restores. Together with the four above it covers exactly
            // the Guids Up changed, so after Down none of these rows keep Up's CreatedBy or Date.
            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumns: new[] { "Id" },
                keyColumnTypes: new[] { "uniqueidentifier" },
                keyValues: new object[] { new Guid("fef33206-2c42-4307-bd5f-8415f3c72899") },
                columns: new[] { "CreatedBy", "Date" },
                columnTypes: new[] { "nvarchar(max)", "date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });
        }
    }
}
