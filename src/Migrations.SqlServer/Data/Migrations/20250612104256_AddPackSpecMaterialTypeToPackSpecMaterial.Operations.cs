/*
 * Adds a required integer PackSpecMaterialType column to PackSpecMaterials, and Down drops it
 * again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class AddPackSpecMaterialTypeToPackSpecMaterial
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is not nullable, every existing material gets 0.
            migrationBuilder.AddColumn<int>(
                name: "PackSpecMaterialType",
                table: "PackSpecMaterials",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "PackSpecMaterialType",
                table: "PackSpecMaterials");
        }
    }
}
