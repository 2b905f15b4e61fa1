using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    // The tables its data operations touch, so that their SQL can be generated.
    partial class UpdatePackagingMaterialAllocationStockMovementType
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity("StockMovementType", b =>
            {
                b.Property<int>("Id").HasColumnType("int");
                b.Property<string>("Code").HasColumnType("nvarchar(max)");
                b.Property<string>("CreatedBy").HasColumnType("nvarchar(max)");
                b.Property<short>("DefaultSign").HasColumnType("smallint");
                b.Property<string>("DeletedBy").HasColumnType("nvarchar(max)");
                b.Property<int>("DisplayOrder").HasColumnType("int");
                b.Property<bool>("IsActive").HasColumnType("bit");
                b.Property<string>("LastUpdatedBy").HasColumnType("nvarchar(max)");
                b.Property<string>("Name").HasColumnType("nvarchar(max)");
                b.HasKey("Id");
                b.ToTable("StockMovementTypes");
            });

            modelBuilder.Entity("PackagingStock", b =>
            {
                b.Property<Guid>("Id").HasColumnType("uniqueidentifier");
                b.Property<string>("CreatedBy").HasColumnType("nvarchar(max)");
                b.Property<DateOnly>("Date").HasColumnType("date");
                b.HasKey("Id");
                b.ToTable("PackagingStocks");
            });
        }
    }
}
