/*
 * Creates the SupplierLayingHouses table, whose rows hold an egg producer code and may point at a
 * supplier, plus the same audit and soft-delete columns the other tables here carry. Up creates
 * the table with its key and supplier foreign key, then adds the indexes. Down drops the table,
 * which removes its indexes and constraints with it.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class CreateSupplierLayingHouse
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SupplierId is nullable, so a row can exist without a supplier. EggProducerCode is
            // nvarchar(max), which SQL Server cannot use as an index key, so it gets no index.
            migrationBuilder.CreateTable(
                name: "SupplierLayingHouses",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    SupplierId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    EggProducerCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    // Id has no database default, so every insert must supply the Guid. The
                    // supplier key uses Restrict, so a supplier cannot be deleted while a laying
                    // house still references it.
                    table.PrimaryKey("PK_SupplierLayingHouses", x => x.Id);
                    table.ForeignKey(
                        name: "FK_SupplierLayingHouses_Suppliers_SupplierId",
                        column: x => x.SupplierId,
                        principalTable: "Suppliers",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // UpdatedAt and IsDeleted are indexed alongside the foreign key, as in every table
            // these migrations create.
            migrationBuilder.CreateIndex(
                name: "IX_SupplierLayingHouses_SupplierId",
                table: "SupplierLayingHouses",
                column: "SupplierId");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierLayingHouses_UpdatedAt",
                table: "SupplierLayingHouses",
                column: "UpdatedAt");

            migrationBuilder.CreateIndex(
                name: "IX_SupplierLayingHouses_IsDeleted",
                table: "SupplierLayingHouses",
                column: "IsDeleted");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "SupplierLayingHouses");
        }
    }
}
