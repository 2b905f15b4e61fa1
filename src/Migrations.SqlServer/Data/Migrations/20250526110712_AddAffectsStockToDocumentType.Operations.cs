/*
 * Adds a required AffectsStock flag to DocumentTypes. The false default fills existing rows so the
 * NOT NULL column can be added, which leaves every existing type with false until it is updated.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class AddAffectsStockToDocumentType
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<bool>(
                name: "AffectsStock",
                table: "DocumentTypes",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "AffectsStock",
                table: "DocumentTypes");
        }
    }
}
