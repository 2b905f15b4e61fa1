/*
 * An Entity Framework Core migration that rewrites the DefaultGradeCode column of the EggPackaging
 * rows keyed 1 through 6. Each UpdateData call becomes one UPDATE that matches a single row by
 * EggPackagingId. Up sets every one of the six rows to "A". Down writes fixed literals rather than
 * saved prior values: rows 1, 2 and 5 get "AAA", and rows 3, 4 and 6 get "A".
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.SqlServer.Data.Migrations
{
    /// <inheritdoc />
    public partial class FixEggGradeCodeSeeds : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Fix EggPackaging.DefaultGradeCode seed data to ensure codes exist in EggGradeCode table
            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 1,
                column: "DefaultGradeCode",
                value: "A");

            // Each key gets its own call with the same column and value, so adding or removing a
            // seeded package means adding or removing a whole block.
            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 2,
                column: "DefaultGradeCode",
                value: "A");

            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 3,
                column: "DefaultGradeCode",
                value: "A");

            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 4,
                column: "DefaultGradeCode",
                value: "A");

            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 5,
                column: "DefaultGradeCode",
                value: "A");

            // After this last call, all six rows hold the same code "A".
            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 6,
                column: "DefaultGradeCode",
                value: "A");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Revert changes if needed
            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 1,
                column: "DefaultGradeCode",
                value: "AAA");

            // Row 2 reverts to "AAA", the same as row 1.
            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 2,
                column: "DefaultGradeCode",
                value: "AAA");

            // Down writes the same "A" that Up wrote for row 3, so a rollback leaves this row
            // unchanged.
            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 3,
                column: "DefaultGradeCode",
                value: "A");

            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 4,
                column: "DefaultGradeCode",
                value: "A");

            // Row 5 is the only key above 2 that reverts to "AAA".
            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 5,
                column: "DefaultGradeCode",
                value: "AAA");

            // Like rows 3 and 4, row 6 keeps "A" in both directions.
            migrationBuilder.UpdateData(
                table: "EggPackaging",
                keyColumn: "EggPackagingId",
                keyValue: 6,
                column: "DefaultGradeCode",
                value: "A");
        }
    }
}
