/*
 * Renames the four egg production system names in place with raw SQL, with Up going from the
 * English names to their replacements and Down going back again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250414170249_UpdateEggProductionSystemNames")]
    public partial class UpdateEggProductionSystemNames
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The WHERE clause limits the update to the four listed names. Without it, the CASE
            // has no ELSE and would set Name to NULL on every other row.
            migrationBuilder.Sql(
                "UPDATE [EggProductionSystems] SET [Name] = CASE [Name] WHEN N'Organic' THEN N'Biológico' WHEN N'Free Range' THEN N'Ar Livre' WHEN N'Barn' THEN N'Solo' WHEN N'Cage' THEN N'Gaiola' END " +
                "WHERE [Name] IN (N'Organic', N'Free Range', N'Barn', N'Cage');");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql(
                "UPDATE [EggProductionSystems] SET [Name] = CASE [Name] WHEN N'Biológico' THEN N'Organic' WHEN N'Ar Livre' THEN N'Free Range' WHEN N'Solo' THEN N'Barn' WHEN N'Gaiola' THEN N'Cage' END " +
                "WHERE [Name] IN (N'Biológico', N'Ar Livre', N'Solo', N'Gaiola');");
        }
    }
}
