/*
 * Backfills Products.StockTrackingTypeId with the type coded lot, and Down sets that link back to
 * NULL.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class UpdateProductsStockTrackingType
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only NULL links are touched. If no lot row exists, the subquery yields NULL and
            // those rows stay NULL.
            migrationBuilder.Sql(
                "UPDATE [Products] SET [StockTrackingTypeId] = (SELECT TOP 1 [Id] FROM [StockTrackingTypes] WHERE [Code] = N'lot') WHERE [StockTrackingTypeId] IS NULL;");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Clears every product pointing at lot, whether or not Up set it.
            migrationBuilder.Sql(
                "UPDATE [Products] SET [StockTrackingTypeId] = NULL WHERE [StockTrackingTypeId] IN (SELECT [Id] FROM [StockTrackingTypes] WHERE [Code] = N'lot');");
        }
    }
}
