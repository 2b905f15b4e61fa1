/*
 * Adds two optional self-references to the Terminals table, so a terminal row can point at another
 * terminal row for label printing and at another for document printing. Up adds both nullable
 * uniqueidentifier columns, indexes each one, then adds foreign keys back to Terminals.Id. Down
 * removes the same objects in reverse dependency order.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class AddPrinterTerminalIdFieldsToTerminal
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Terminals rows need no value when the column is added; NULL
            // means no label printer terminal is linked.
            migrationBuilder.AddColumn<Guid>(
                name: "LabelPrinterTerminalId",
                table: "Terminals",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DocumentPrinterTerminalId",
                table: "Terminals",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_LabelPrinterTerminalId",
                table: "Terminals",
                column: "LabelPrinterTerminalId");

            migrationBuilder.CreateIndex(
                name: "IX_Terminals_DocumentPrinterTerminalId",
                table: "Terminals",
                column: "DocumentPrinterTerminalId");

            // With Restrict, SQL Server refuses to delete a terminal that another terminal still
            // names in this column, so the referencing value must be cleared first.
            migrationBuilder.AddForeignKey(
                name: "FK_Terminals_Terminals_LabelPrinterTerminalId",
                table: "Terminals",
                column: "LabelPrinterTerminalId",
                principalTable: "Terminals",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Terminals_Terminals_DocumentPrinterTerminalId",
                table: "Terminals",
                column: "DocumentPrinterTerminalId",
                principalTable: "Terminals",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys are dropped first because SQL Server will not drop a column that a
            // constraint still references. The indexes go next for the same reason, and the
            // columns last.
            migrationBuilder.DropForeignKey(
                name: "FK_Terminals_Terminals_LabelPrinterTerminalId",
                table: "Terminals");

            migrationBuilder.DropForeignKey(
                name: "FK_Terminals_Terminals_DocumentPrinterTerminalId",
                table: "Terminals");

            migrationBuilder.DropIndex(
                name: "IX_Terminals_LabelPrinterTerminalId",
                table: "Terminals");

            migrationBuilder.DropIndex(
                name: "IX_Terminals_DocumentPrinterTerminalId",
                table: "Terminals");

            migrationBuilder.DropColumn(
                name: "LabelPrinterTerminalId",
                table: "Terminals");

            migrationBuilder.DropColumn(
                name: "DocumentPrinterTerminalId",
                table: "Terminals");
        }
    }
}
