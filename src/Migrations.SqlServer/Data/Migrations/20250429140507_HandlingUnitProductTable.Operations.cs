/*
 * Creates ProductHandlingUnitTypeMappings, whose rows link a product to a handling unit type with
 * a quantity in a unit of measure. All three links are nullable foreign keys with Restrict, so
 * none of the referenced Products, HandlingUnitTypes or UOM rows can be deleted while a mapping
 * names it. Up builds the table and then its five indexes. Down drops the table, which removes
 * both.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class HandlingUnitProductTable
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The only key is Id, so nothing makes a product and handling unit type pair unique:
            // the same pair may appear in several rows, and rows with NULL links are accepted.
            // Quantity is a NOT NULL float with no default, so every insert must give it. Because
            // float is approximate, a value such as 0.1 is stored as the nearest binary fraction.
            migrationBuilder.CreateTable(
                name: "ProductHandlingUnitTypeMappings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    HandlingUnitTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Quantity = table.Column<double>(type: "float", nullable: false),
                    UOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    // Id has no database default, so the inserting code supplies the Guid.
                    table.PrimaryKey("PK_ProductHandlingUnitTypeMappings", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ProductHandlingUnitTypeMappings_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductHandlingUnitTypeMappings_HandlingUnitTypes_HandlingUnitTypeId",
                        column: x => x.HandlingUnitTypeId,
                        principalTable: "HandlingUnitTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductHandlingUnitTypeMappings_UOM_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Indexes each foreign key column, which SQL Server does not do on its own, plus
            // UpdatedAt and IsDeleted for filtering by last change and soft-delete state.
            migrationBuilder.CreateIndex(name: "IX_ProductHandlingUnitTypeMappings_ProductId", table: "ProductHandlingUnitTypeMappings", column: "ProductId");
            migrationBuilder.CreateIndex(name: "IX_ProductHandlingUnitTypeMappings_HandlingUnitTypeId", table: "ProductHandlingUnitTypeMappings", column: "HandlingUnitTypeId");
            migrationBuilder.CreateIndex(name: "IX_ProductHandlingUnitTypeMappings_UOMId", table: "ProductHandlingUnitTypeMappings", column: "UOMId");
            migrationBuilder.CreateIndex(name: "IX_ProductHandlingUnitTypeMappings_UpdatedAt", table: "ProductHandlingUnitTypeMappings", column: "UpdatedAt");
            migrationBuilder.CreateIndex(name: "IX_ProductHandlingUnitTypeMappings_IsDeleted", table: "ProductHandlingUnitTypeMappings", column: "IsDeleted");
        }

        /// <summary>
        /// Dropping the table removes its indexes and foreign keys with it, so this single call
        /// undoes all of Up.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(name: "ProductHandlingUnitTypeMappings");
        }
    }
}
