/*
 * Moves pack spec materials from pointing straight at their pack spec to pointing at a new level-1
 * row in PackSpecLevels. Up creates one level per pack spec, rewires the materials through a join,
 * and then drops the old foreign key, index and column. Down copies the pack spec back from each
 * material's level and empties the levels table. The order of steps matters in both directions:
 * each SQL statement reads a column that a later step removes or clears.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class MigratePackSpecsToPackSpecLevel
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // NEWID gives every level its own key, and IsDeleted is copied so that a soft-deleted
            // pack spec gets a soft-deleted level. LevelNumber 1 is the value the next statement
            // joins on.
            migrationBuilder.Sql(
                "INSERT INTO [PackSpecLevels] ([Id], [PackSpecId], [LevelNumber], [CreatedAt], [UpdatedAt], [IsDeleted]) " +
                "SELECT NEWID(), [Id], 1, GETDATE(), GETDATE(), [IsDeleted] FROM [PackSpecs];");

            // Each material takes the level-1 row made above for its pack spec. A material whose
            // PackSpecId matches no level finds no row in the inner join and keeps its current
            // PackSpecLevelId.
            migrationBuilder.Sql(
                "UPDATE [m] SET [PackSpecLevelId] = [l].[Id] FROM [PackSpecMaterials] AS [m] " +
                "INNER JOIN [PackSpecLevels] AS [l] ON [l].[PackSpecId] = [m].[PackSpecId] AND [l].[LevelNumber] = 1;");

            // The foreign key and the index go first because SQL Server will not drop a column
            // that a constraint or index still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_PackSpecMaterials_PackSpecs_PackSpecId",
                table: "PackSpecMaterials");

            migrationBuilder.DropIndex(
                name: "IX_PackSpecMaterials_PackSpecId",
                table: "PackSpecMaterials");

            migrationBuilder.DropColumn(
                name: "PackSpecId",
                table: "PackSpecMaterials");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is nullable so it can be added to a table that already has rows, with no
            // default needed.
            migrationBuilder.AddColumn<Guid>(
                name: "PackSpecId",
                table: "PackSpecMaterials",
                type: "uniqueidentifier",
                nullable: true);

            // Clearing PackSpecLevelId in the same pass means no material still points at a level
            // when the next statement deletes every level.
            migrationBuilder.Sql(
                "UPDATE [m] SET [PackSpecId] = [l].[PackSpecId], [PackSpecLevelId] = NULL FROM [PackSpecMaterials] AS [m] " +
                "INNER JOIN [PackSpecLevels] AS [l] ON [l].[Id] = [m].[PackSpecLevelId];");

            // This removes all levels, including any added after Up besides level 1; their
            // materials were already moved back to the pack spec above.
            migrationBuilder.Sql("DELETE FROM [PackSpecLevels];");

            migrationBuilder.CreateIndex(
                name: "IX_PackSpecMaterials_PackSpecId",
                table: "PackSpecMaterials",
                column: "PackSpecId");

            migrationBuilder.AddForeignKey(
                name: "FK_PackSpecMaterials_PackSpecs_PackSpecId",
                table: "PackSpecMaterials",
                column: "PackSpecId",
                principalTable: "PackSpecs",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
