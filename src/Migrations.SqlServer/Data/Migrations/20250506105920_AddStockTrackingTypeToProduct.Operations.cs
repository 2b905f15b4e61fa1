/*
 * Adds a StockTrackingTypes lookup table, seeds it with one row coded lot, and gives Products a
 * nullable StockTrackingTypeId that points at it. Up creates and seeds the table before adding the
 * column and foreign key, so the key's target exists. Existing products keep NULL here until the
 * separate data update sets them. Down undoes the steps in reverse.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class AddStockTrackingTypeToProduct
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "StockTrackingTypes",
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
                    table.PrimaryKey("PK_StockTrackingTypes", x => x.Id);
                });

            // The seed row has a fixed Id rather than a generated one, so the same Guid exists in
            // every database this runs on. IsDeleted is false and DeletedAt is left NULL.
            migrationBuilder.InsertData(
                table: "StockTrackingTypes",
                columns: new[] { "Id", "Code", "CreatedAt", "UpdatedAt", "IsDeleted" },
                columnTypes: new[] { "uniqueidentifier", "nvarchar(max)", "datetime2", "datetime2", "bit" },
                values: new object[] { new Guid("5e0d5a7a-0004-4000-8000-000000000001"), "lot", new DateTime(2025, 1, 1), new DateTime(2025, 1, 1), false });

            // Nullable, so adding it to a Products table that already has rows needs no default.
            migrationBuilder.AddColumn<Guid>(
                name: "StockTrackingTypeId",
                table: "Products",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.CreateIndex(name: "IX_StockTrackingTypes_UpdatedAt", table: "StockTrackingTypes", column: "UpdatedAt");
            migrationBuilder.CreateIndex(name: "IX_StockTrackingTypes_IsDeleted", table: "StockTrackingTypes", column: "IsDeleted");
            migrationBuilder.CreateIndex(name: "IX_Products_StockTrackingTypeId", table: "Products", column: "StockTrackingTypeId");

            // With Restrict, the lot row, or any later type, cannot be deleted while a product
            // still points at it.
            migrationBuilder.AddForeignKey(
                name: "FK_Products_StockTrackingTypes_StockTrackingTypeId",
                table: "Products",
                column: "StockTrackingTypeId",
                principalTable: "StockTrackingTypes",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key and index must go before the column, and the column before the
            // table, because SQL Server refuses to drop an object that a constraint still depends
            // on.
            migrationBuilder.DropForeignKey(
                name: "FK_Products_StockTrackingTypes_StockTrackingTypeId",
                table: "Products");

            migrationBuilder.DropIndex(
                name: "IX_Products_StockTrackingTypeId",
                table: "Products");

            migrationBuilder.DropColumn(
                name: "StockTrackingTypeId",
                table: "Products");

            migrationBuilder.DropTable(
                name: "StockTrackingTypes");
        }
    }
}
