/*
 * Creates three tables for pack specifications: PackSpec as the parent, and PackSpecMaterial and
 * PackSpecProduct as children that point at it through PackSpecId. Each child also references
 * Products and UOM, and PackSpec references HandlingUnitTypes, all with Restrict, so no referenced
 * row can be deleted while it is still in use. Up must create PackSpec before the children because
 * their foreign keys are declared inline with the tables. The indexes follow once all three tables
 * exist.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class AddPackSpecTables
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Code is nvarchar(450) rather than nvarchar(max) so it can carry IX_PackSpec_Code
            // below. SQL Server cannot index nvarchar(max), and 450 two-byte characters take at
            // most 900 bytes, which stays within the index key size limit. Name stays max and is
            // not indexed.
            migrationBuilder.CreateTable(
                name: "PackSpec",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Code = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Active = table.Column<bool>(type: "bit", nullable: false),
                    HandlingUnitTypeId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    // Id has no database default, so inserts must supply it. The HandlingUnitTypes
                    // key is declared with the table, so that table must already exist. A NULL
                    // HandlingUnitTypeId is allowed and skips the check.
                    table.PrimaryKey("PK_PackSpec", x => x.Id);
                    table.ForeignKey(
                        name: "FK_PackSpec_HandlingUnitTypes_HandlingUnitTypeId",
                        column: x => x.HandlingUnitTypeId,
                        principalTable: "HandlingUnitTypes",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each material row holds a main product with Quantity, QuantityPerLayer and UOMId,
            // and a separator product with its own per-layer quantity and unit. The float
            // quantities are NOT NULL with no default, which the new empty table allows, but every
            // insert must then supply them.
            migrationBuilder.CreateTable(
                name: "PackSpecMaterial",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    PackSpecId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Quantity = table.Column<double>(type: "float", nullable: false),
                    QuantityPerLayer = table.Column<double>(type: "float", nullable: false),
                    UOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SeparatorProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    SeparatorQuantityPerLayer = table.Column<double>(type: "float", nullable: false),
                    SeparatorUOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PackSpecMaterial", x => x.Id);
                    // PackSpec is created earlier in Up, so this inline key can resolve. With
                    // Restrict, a PackSpec row cannot be deleted while any material row still
                    // points at it, whether or not that row is flagged IsDeleted.
                    table.ForeignKey(
                        name: "FK_PackSpecMaterial_PackSpec_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpec",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_PackSpecMaterial_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Products is referenced twice from this table, once through ProductId and
                    // once through SeparatorProductId, so each key needs its own name. The same
                    // holds for the two UOM keys below.
                    table.ForeignKey(
                        name: "FK_PackSpecMaterial_Products_SeparatorProductId",
                        column: x => x.SeparatorProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_PackSpecMaterial_UOM_SeparatorUOMId",
                        column: x => x.SeparatorUOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_PackSpecMaterial_UOM_UOMId",
                        column: x => x.UOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Product rows pair a per-unit Quantity with a TotalQuantity, and each has its own UOM
            // reference, so the two may be stored in different units.
            migrationBuilder.CreateTable(
                name: "PackSpecProduct",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PackSpecId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    ProductId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Quantity = table.Column<double>(type: "float", nullable: false),
                    QuantityUOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    TotalQuantity = table.Column<double>(type: "float", nullable: false),
                    TotalQuantityUOMId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    CreatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UpdatedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false),
                    DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_PackSpecProduct", x => x.Id);
                    // The same Restrict rule applies as for materials: a PackSpec with product
                    // rows cannot be deleted until those rows are removed or their PackSpecId is
                    // set to NULL.
                    table.ForeignKey(
                        name: "FK_PackSpecProduct_PackSpec_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpec",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_PackSpecProduct_Products_ProductId",
                        column: x => x.ProductId,
                        principalTable: "Products",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_PackSpecProduct_UOM_QuantityUOMId",
                        column: x => x.QuantityUOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_PackSpecProduct_UOM_TotalQuantityUOMId",
                        column: x => x.TotalQuantityUOMId,
                        principalTable: "UOM",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Every foreign key column gets an index, because SQL Server does not create one for a
            // foreign key by itself. These indexes serve joins and the lookups Restrict runs when
            // a referenced row is deleted. IX_PackSpec_Code is not unique, so two specs may share
            // a Code.
            migrationBuilder.CreateIndex(name: "IX_PackSpec_Code", table: "PackSpec", column: "Code");
            migrationBuilder.CreateIndex(name: "IX_PackSpec_HandlingUnitTypeId", table: "PackSpec", column: "HandlingUnitTypeId");
            // IsDeleted and UpdatedAt are indexed on all three tables, so queries that filter on
            // soft-delete state or on last change can use an index.
            migrationBuilder.CreateIndex(name: "IX_PackSpec_IsDeleted", table: "PackSpec", column: "IsDeleted");
            migrationBuilder.CreateIndex(name: "IX_PackSpec_UpdatedAt", table: "PackSpec", column: "UpdatedAt");

            migrationBuilder.CreateIndex(name: "IX_PackSpecMaterial_IsDeleted", table: "PackSpecMaterial", column: "IsDeleted");
            migrationBuilder.CreateIndex(name: "IX_PackSpecMaterial_PackSpecId", table: "PackSpecMaterial", column: "PackSpecId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecMaterial_ProductId", table: "PackSpecMaterial", column: "ProductId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecMaterial_SeparatorProductId", table: "PackSpecMaterial", column: "SeparatorProductId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecMaterial_SeparatorUOMId", table: "PackSpecMaterial", column: "SeparatorUOMId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecMaterial_UOMId", table: "PackSpecMaterial", column: "UOMId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecMaterial_UpdatedAt", table: "PackSpecMaterial", column: "UpdatedAt");

            migrationBuilder.CreateIndex(name: "IX_PackSpecProduct_IsDeleted", table: "PackSpecProduct", column: "IsDeleted");
            migrationBuilder.CreateIndex(name: "IX_PackSpecProduct_PackSpecId", table: "PackSpecProduct", column: "PackSpecId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecProduct_ProductId", table: "PackSpecProduct", column: "ProductId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecProduct_QuantityUOMId", table: "PackSpecProduct", column: "QuantityUOMId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecProduct_TotalQuantityUOMId", table: "PackSpecProduct", column: "TotalQuantityUOMId");
            migrationBuilder.CreateIndex(name: "IX_PackSpecProduct_UpdatedAt", table: "PackSpecProduct", column: "UpdatedAt");
        }

        /// <summary>
        /// Drops the two child tables before PackSpec, because their foreign keys to PackSpec would
        /// otherwise block dropping it. Dropping a table also removes its indexes and its own
        /// foreign keys, so no separate DropIndex or DropForeignKey calls are needed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(name: "PackSpecMaterial");
            migrationBuilder.DropTable(name: "PackSpecProduct");
            migrationBuilder.DropTable(name: "PackSpec");
        }
    }
}
