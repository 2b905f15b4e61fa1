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
            migrationBuilder.InsertData(
                table: "StockMovementTypes",
                columns: new[] { "Id", "Code", "DefaultSign", "DisplayOrder", "Name" },
                values: new object[] { 11, "PackagingMaterialAllocationStock", (short)-1, 11, "PackagingMaterialAllocationStock" });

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
            migrationBuilder.DeleteData(
                table: "StockMovementTypes",
                keyColumn: "Id",
                keyValue: 11);

            migrationBuilder.InsertData(
                table: "StockMovementTypes",
                columns: new[] { "Id", "Code", "CreatedBy", "DefaultSign", "DeletedBy", "DisplayOrder", "IsActive", "LastUpdatedBy", "Name" },
                values: new object[,]
                {
                    { 1, "Restock", "system", (short)1, null, 1, true, null, "Restock" },
                    { 2, "AdjustmentIn", "system", (short)1, null, 2, true, null, "Adjustment In" },
                    { 3, "FinishedGoodsIntake", "system", (short)1, null, 3, true, null, "Finished Goods Intake" },
                    { 4, "RepackagingFgOut", "system", (short)-1, null, 4, true, null, "Repackaging Finished Goods Out" },
                    { 5, "RepackagingPackIn", "system", (short)1, null, 5, true, null, "Repackaging Packaging Stock In" },
                    { 6, "OrderFgSold", "system", (short)-1, null, 6, true, null, "Order Finished Goods Sold" },
                    { 7, "OrderPackingFgOut", "system", (short)-1, null, 7, true, null, "Order Packing Finished Goods Out" },
                    { 8, "OrderPackingComponentsIn", "system", (short)1, null, 8, true, null, "Order Packing Components Stock In" },
                    { 9, "OrderPackingComponentsOut", "system", (short)-1, null, 9, true, null, "Order Packing Components Stock Out" },
                    { 10, "AdjustmentOut", "system", (short)-1, null, 10, true, null, "Adjustment Out" }
                });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("770a1655-d6ee-4373-92b1-d202cf42fe51"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("9c637487-89e8-4cec-9ccf-e5b7bd9a3d35"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("ce56965b-af4d-4e1a-82fa-87b9a1995588"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("fd9ad996-b42b-4679-8faa-629e3168f473"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });

            migrationBuilder.UpdateData(
                table: "PackagingStocks",
                keyColumn: "Id",
                keyValue: new Guid("fef33206-2c42-4307-bd5f-8415f3c72899"),
                columns: new[] { "CreatedBy", "Date" },
                values: new object[] { "sample.user", new DateOnly(2025, 5, 25) });
        }
    }
}
