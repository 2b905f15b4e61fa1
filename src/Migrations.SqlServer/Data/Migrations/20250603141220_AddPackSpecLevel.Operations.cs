/*
 * Adds PackSpecLevels, whose rows number the levels of a pack spec, and lets each
 * PackSpecMaterials row point at one level. Up creates the level table with its foreign key to
 * PackSpecs and its indexes, then adds the nullable PackSpecLevelId column, its index and its
 * foreign key on PackSpecMaterials. Down removes that key, index and column before dropping
 * PackSpecLevels, because the table cannot be dropped while the key references it.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class AddPackSpecLevel
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // LevelNumber is a required int with no uniqueness rule, so two levels of one pack
            // spec may share a number.
            migrationBuilder.CreateTable(
                name: "PackSpecLevels",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PackSpecId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    LevelNumber = table.Column<int>(type: "int", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PackSpecLevels", x => x.Id);
                    // Restrict keeps a PackSpecs row from being deleted while any level references
                    // it. A NULL PackSpecId is allowed and skips the check.
                    table.ForeignKey(
                        name: "FK_PackSpecLevels_PackSpecs_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpecs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateIndex(name: "IX_PackSpecLevels_PackSpecId", table: "PackSpecLevels", column: "PackSpecId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecLevels_UpdatedAt", table: "PackSpecLevels", column: "UpdatedAt");
            migrationBuilder.CreateIndex(name: "IX_PackSpecLevels_IsDeleted", table: "PackSpecLevels", column: "IsDeleted");

            // Nullable, so existing material rows need no level when the column is added; they
            // stay unassigned until set.
            migrationBuilder.AddColumn<Guid>(
                name: "PackSpecLevelId",
                table: "PackSpecMaterials",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.CreateIndex(name: "IX_PackSpecMaterials_PackSpecLevelId", table: "PackSpecMaterials", column: "PackSpecLevelId");

            // With Restrict, a level cannot be deleted while any material row still points at it.
            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecMaterials_PackSpecLevels_PackSpecLevelId",
                table: "PackSpecMaterials",
                column: "PackSpecLevelId",
                principalTable: "PackSpecLevels",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecMaterials_PackSpecLevels_PackSpecLevelId",
                table: "PackSpecMaterials");

            migrationBuilder.DropIndex(
                name: "IX_PackSpecMaterials_PackSpecLevelId",
                table: "PackSpecMaterials");

            migrationBuilder.DropColumn(
                name: "PackSpecLevelId",
                table: "PackSpecMaterials");

            // Dropping the table last also removes its own indexes and its foreign key to
            // PackSpecs.
            migrationBuilder.DropTable(
                name: "PackSpecLevels");
        }
    }
}
