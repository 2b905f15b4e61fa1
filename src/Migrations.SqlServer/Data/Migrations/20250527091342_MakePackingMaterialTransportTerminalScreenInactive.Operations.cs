/*
 * Soft-deletes the terminal screen named PackingMaterialTransport by setting IsDeleted and
 * stamping DeletedAt and UpdatedAt. Down restores it and clears DeletedAt.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class MakePackingMaterialTransportTerminalScreenInactive
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // GETDATE returns the server's local time, not UTC. Every row with that name is
            // changed if several exist.
            migrationBuilder.Sql(
                "UPDATE [TerminalScreens] SET [IsDeleted] = CAST(1 AS bit), [DeletedAt] = GETDATE(), [UpdatedAt] = GETDATE() WHERE [Name] = N'PackingMaterialTransport';");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql(
                "UPDATE [TerminalScreens] SET [IsDeleted] = CAST(0 AS bit), [DeletedAt] = NULL, [UpdatedAt] = GETDATE() WHERE [Name] = N'PackingMaterialTransport';");
        }
    }
}
