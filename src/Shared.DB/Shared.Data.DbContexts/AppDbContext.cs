/*
 * Builds the Entity Framework Core model for the shared entities and seeds the reference rows the
 * rest of the code looks up. OnModelCreating first spells out relationships where one entity
 * points more than once at the same target. It then gives every BaseDBEntity subclass its Id key,
 * indexes on UpdatedAt and IsDeleted, and a filter that hides soft-deleted rows. Next it sets
 * every foreign key known at that point to Restrict, and finally calls SeedReferenceData, which
 * adds fixed rows through HasData. Relationships configured after the Restrict loop would keep
 * their convention delete behavior, so the order of these steps matters.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;
using Shared.Data.Enums;

namespace Shared.Data.DbContexts
{
    public class AppDbContext : DbContext
    {
        /// <summary>
        /// Each DbSet adds its entity to the model by convention, which is how the loops in
        /// OnModelCreating find it through GetEntityTypes; an entity with no DbSet here and no
        /// navigation leading to it would get no key, index or filter.
        /// </summary>
        public DbSet<ActivityStatus> ActivityStatuses { get; set; }
        public DbSet<BOM> BOMs { get; set; }
        public DbSet<BOMLine> BOMLines { get; set; }
        public DbSet<Company> Companies { get; set; }
        public DbSet<Country> Countries { get; set; }
        public DbSet<Customer> Customers { get; set; }
        public DbSet<Document> Documents { get; set; }
        public DbSet<DocumentLine> DocumentLines { get; set; }
        public DbSet<DocumentLineAllocation> DocumentLineAllocations { get; set; }
        public DbSet<DocumentStatus> DocumentStatuses { get; set; }
        public DbSet<DocumentType> DocumentTypes { get; set; }
        public DbSet<DocumentTypeDocumentStatusMapping> DocumentTypeDocumentStatusMappings { get; set; }
        public DbSet<Driver> Drivers { get; set; }
        public DbSet<EggGrade> EggGrades { get; set; }
        public DbSet<EggGrader> EggGraders { get; set; }
        public DbSet<EggGraderProductionSystemMapping> EggGraderProductionSystemMappings { get; set; }
        public DbSet<EggGraderType> EggGraderTypes { get; set; }
        public DbSet<EggProductionSystem> EggProductionSystems { get; set; }
        public DbSet<EggSize> EggSizes { get; set; }
        public DbSet<Employee> Employees { get; set; }
        public DbSet<HandlingUnit> HandlingUnits { get; set; }
        public DbSet<HandlingUnitType> HandlingUnitTypes { get; set; }
        public DbSet<Location> Locations { get; set; }
        public DbSet<LocationType> LocationTypes { get; set; }
        public DbSet<Lot> Lots { get; set; }
        public DbSet<LotType> LotTypes { get; set; }
        public DbSet<PackagingMaterialAllocation> PackagingMaterialAllocations { get; set; }
        public DbSet<PackSpec> PackSpecs { get; set; }
        public DbSet<PackSpecLevel> PackSpecLevels { get; set; }
        public DbSet<PackSpecMaterial> PackSpecMaterials { get; set; }
        public DbSet<PackSpecProduct> PackSpecProducts { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<ProductCategory> ProductCategories { get; set; }
        public DbSet<ProductEggSizeMapping> ProductEggSizeMappings { get; set; }
        public DbSet<ProductHandlingUnitTypeMapping> ProductHandlingUnitTypeMappings { get; set; }
        public DbSet<ProductionState> ProductionStates { get; set; }
        public DbSet<ProductSupplier> ProductSuppliers { get; set; }
        public DbSet<ProductType> ProductTypes { get; set; }
        public DbSet<Series> Series { get; set; }
        public DbSet<StockTrackingType> StockTrackingTypes { get; set; }
        public DbSet<Supplier> Suppliers { get; set; }
        public DbSet<SupplierLayingHouse> SupplierLayingHouses { get; set; }
        public DbSet<SupplierProductType> SupplierProductTypes { get; set; }
        public DbSet<Terminal> Terminals { get; set; }
        public DbSet<TerminalPrinter> TerminalPrinters { get; set; }
        public DbSet<TerminalScreen> TerminalScreens { get; set; }
        public DbSet<TerminalState> TerminalStates { get; set; }
        public DbSet<TerminalTemplate> TerminalTemplates { get; set; }
        public DbSet<TerminalTemplateScreen> TerminalTemplateScreens { get; set; }
        public DbSet<TerminalType> TerminalTypes { get; set; }
        public DbSet<UOM> UOMs { get; set; }
        public DbSet<UOMCategory> UOMCategories { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Vehicle> Vehicles { get; set; }
        public DbSet<VersionInfo> VersionInfos { get; set; }

        /// <summary>
        /// The class sets no provider or connection itself, so everything comes in through the
        /// options, typically from dependency injection.
        /// </summary>
        public AppDbContext(DbContextOptions<AppDbContext> options) : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // Several foreign keys to the same entity (or to itself) need their pairs spelled out.
            modelBuilder.Entity<Document>(entity =>
            {
                // Origin and destination both point at Location, so convention cannot pair each
                // navigation with its key on its own; WithMany() with no argument leaves Location
                // without an inverse collection for either.
                entity.HasOne(d => d.OriginLocation).WithMany().HasForeignKey(d => d.OriginLocationId);
                entity.HasOne(d => d.DestinationLocation).WithMany().HasForeignKey(d => d.DestinationLocationId);
                // RelatedDocument is a self-reference on a nullable Guid? key, so the relationship
                // is optional and a document may stand alone.
                entity.HasOne(d => d.RelatedDocument).WithMany().HasForeignKey(d => d.RelatedDocumentId);
                // Naming DocumentLine.Document as the inverse ties DocumentLines to DocumentId;
                // allocations carry their own Document reference, configured below without an
                // inverse, so the two are not merged.
                entity.HasMany(d => d.DocumentLines).WithOne(dl => dl.Document).HasForeignKey(dl => dl.DocumentId);
                entity.HasMany(d => d.PackagingMaterialAllocations).WithOne(pma => pma.Document).HasForeignKey(pma => pma.DocumentId);
            });

            modelBuilder.Entity<DocumentLine>(entity =>
            {
                // Self-reference from a line to another line through OriginDocumentLineId;
                // OriginDocumentId and OriginDocumentLineNumber have no navigation and stay plain
                // columns with no foreign key.
                entity.HasOne(dl => dl.OriginDocumentLine).WithMany().HasForeignKey(dl => dl.OriginDocumentLineId);
                entity.HasMany(dl => dl.DocumentLineAllocations).WithOne(dla => dla.DocumentLine).HasForeignKey(dla => dla.DocumentLineId);
            });

            modelBuilder.Entity<DocumentLineAllocation>(entity =>
            {
                // An allocation points at its document directly as well as through its line;
                // WithMany() keeps this key apart from Document.DocumentLines and gives Document
                // no collection of allocations.
                entity.HasOne(dla => dla.Document).WithMany().HasForeignKey(dla => dla.DocumentId);
                entity.HasOne(dla => dla.OriginLocation).WithMany().HasForeignKey(dla => dla.OriginLocationId);
                entity.HasOne(dla => dla.DestinationLocation).WithMany().HasForeignKey(dla => dla.DestinationLocationId);
                // Origin and destination handling units share the HandlingUnit type, so each key
                // is paired explicitly, as with the locations above.
                entity.HasOne(dla => dla.OriginHandlingUnit).WithMany().HasForeignKey(dla => dla.OriginHandlingUnitId);
                entity.HasOne(dla => dla.DestinationHandlingUnit).WithMany().HasForeignKey(dla => dla.DestinationHandlingUnitId);
            });

            modelBuilder.Entity<PackagingMaterialAllocation>(entity =>
            {
                // Same pairing as for DocumentLineAllocation: two keys each to Location and to
                // HandlingUnit, with no inverse collections.
                entity.HasOne(pma => pma.OriginLocation).WithMany().HasForeignKey(pma => pma.OriginLocationId);
                entity.HasOne(pma => pma.DestinationLocation).WithMany().HasForeignKey(pma => pma.DestinationLocationId);
                entity.HasOne(pma => pma.OriginHandlingUnit).WithMany().HasForeignKey(pma => pma.OriginHandlingUnitId);
                entity.HasOne(pma => pma.DestinationHandlingUnit).WithMany().HasForeignKey(pma => pma.DestinationHandlingUnitId);
            });

            modelBuilder.Entity<Location>(entity =>
            {
                // Parent and Children form a tree of locations over the nullable ParentId, where a
                // null ParentId marks a root.
                entity.HasOne(l => l.Parent).WithMany(l => l.Children).HasForeignKey(l => l.ParentId);
                entity.HasMany(l => l.Terminals).WithOne(t => t.Location).HasForeignKey(t => t.LocationId);
            });

            modelBuilder.Entity<Terminal>(entity =>
            {
                // Two optional self-references to other terminals, one for labels and one for
                // documents; both target Terminal, so each key must be named.
                entity.HasOne(t => t.LabelPrinterTerminal).WithMany().HasForeignKey(t => t.LabelPrinterTerminalId);
                entity.HasOne(t => t.DocumentPrinterTerminal).WithMany().HasForeignKey(t => t.DocumentPrinterTerminalId);
            });

            modelBuilder.Entity<PackSpecMaterial>(entity =>
            {
                // Material and separator both point at Product, and their units both at UOM, so
                // each of the four pairs is spelled out.
                entity.HasOne(psm => psm.Product).WithMany().HasForeignKey(psm => psm.ProductId);
                entity.HasOne(psm => psm.SeparatorProduct).WithMany().HasForeignKey(psm => psm.SeparatorProductId);
                entity.HasOne(psm => psm.UOM).WithMany().HasForeignKey(psm => psm.UOMId);
                entity.HasOne(psm => psm.SeparatorUOM).WithMany().HasForeignKey(psm => psm.SeparatorUOMId);
            });

            modelBuilder.Entity<PackSpecProduct>(entity =>
            {
                // Both quantity units target UOM, so each navigation is bound to its own key.
                entity.HasOne(psp => psp.QuantityUOM).WithMany().HasForeignKey(psp => psp.QuantityUOMId);
                entity.HasOne(psp => psp.TotalQuantityUOM).WithMany().HasForeignKey(psp => psp.TotalQuantityUOMId);
            });

            // The mapping has no navigation back to DocumentType, hence WithOne() with no
            // argument.
            modelBuilder.Entity<DocumentType>()
                .HasMany(dt => dt.DocumentTypeDocumentStatusMappings).WithOne().HasForeignKey(m => m.DocumentTypeId);
            // With no navigation on either side, HasOne<DocumentStatus>() still makes
            // DocumentStatusId a real foreign key, so a mapping cannot name a status row that does
            // not exist.
            modelBuilder.Entity<DocumentTypeDocumentStatusMapping>()
                .HasOne<DocumentStatus>().WithMany().HasForeignKey(m => m.DocumentStatusId);

            // Sets the table name to UOM; by convention the table would be named after the UOMs
            // DbSet.
            modelBuilder.Entity<UOM>().ToTable("UOM");

            // Only CLR types deriving from BaseDBEntity get the shared key, indexes and filter;
            // any other entity type keeps its convention setup.
            foreach (var entityType in modelBuilder.Model.GetEntityTypes().Where(t => typeof(BaseDBEntity).IsAssignableFrom(t.ClrType)))
            {
                var builder = modelBuilder.Entity(entityType.ClrType);
                builder.HasKey(nameof(BaseDBEntity.Id));
                // Indexes on UpdatedAt and IsDeleted support queries that filter or sort on them;
                // every filtered query reads IsDeleted through the filter added just below.
                builder.HasIndex(nameof(BaseDBEntity.UpdatedAt));
                builder.HasIndex(nameof(BaseDBEntity.IsDeleted));

                // Soft delete: rows with IsDeleted are hidden unless a query uses IgnoreQueryFilters().
                var parameter = Expression.Parameter(entityType.ClrType, "e");
                // HasQueryFilter on the non-generic builder takes an untyped LambdaExpression, so
                // e => !e.IsDeleted is assembled from expression nodes once for each entity type
                // instead of being written as a typed lambda.
                var isDeleted = Expression.Property(parameter, nameof(BaseDBEntity.IsDeleted));
                builder.HasQueryFilter(Expression.Lambda(Expression.Not(isDeleted), parameter));
            }

            // No cascades: rows are soft deleted, and SQL Server refuses multiple cascade paths.
            foreach (var foreignKey in modelBuilder.Model.GetEntityTypes().SelectMany(t => t.GetForeignKeys()))
            {
                // A hard delete of a row that other rows still reference therefore fails in the
                // database instead of removing or nulling those rows; setting IsDeleted is an
                // update and is not affected.
                foreignKey.DeleteBehavior = DeleteBehavior.Restrict;
            }

            // HasData rows become part of the model, so migrations insert, update or delete them
            // whenever the seeded values below change.
            SeedReferenceData(modelBuilder);
        }

        // Reference rows the code looks up by code.
        private static void SeedReferenceData(ModelBuilder modelBuilder)
        {
            // HasData values must be identical each time the model is built, so every row uses
            // this one fixed timestamp and fixed Guid ids; the current time or a new Guid would
            // make each migration see changed data.
            var seedDate = new DateTime(2025, 1, 1);

            var draft = new Guid("5e0d5a7a-0001-4000-8000-000000000001");
            var open = new Guid("5e0d5a7a-0001-4000-8000-000000000002");
            var inTransit = new Guid("5e0d5a7a-0001-4000-8000-000000000003");
            var finished = new Guid("5e0d5a7a-0001-4000-8000-000000000004");
            // The mapping rows further down reach these statuses through the local variables, so a
            // status id is written only once.
            modelBuilder.Entity<DocumentStatus>().HasData(
                new DocumentStatus { Id = draft, Code = "draft", Description = "Rascunho", Color = "#9E9E9E", CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentStatus { Id = open, Code = "open", Description = "Aberto", Color = "#1E88E5", CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentStatus { Id = inTransit, Code = "in_transit", Description = "Em Trânsito", Color = "#FB8C00", CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentStatus { Id = finished, Code = "finished", Description = "Finalizado", Color = "#43A047", CreatedAt = seedDate, UpdatedAt = seedDate });

            // Only the types that mapping rows refer to are kept in variables; RF has no mapping,
            // so its id is written inline.
            var rm = new Guid("5e0d5a7a-0002-4000-8000-000000000001");
            var gt = new Guid("5e0d5a7a-0002-4000-8000-000000000002");
            var ms = new Guid("5e0d5a7a-0002-4000-8000-000000000003");
            var gr = new Guid("5e0d5a7a-0002-4000-8000-000000000005");
            // AffectsStock is false only for RF, and each of the other four types has mapping
            // rows. Traced through those rows, GT marks stock outgoing when open, moves it out
            // when in_transit, and moves it both out and in when finished. MS does both only when
            // finished. RM marks stock incoming when open and moves it in when finished, and GR
            // marks it outgoing when open and moves it out when finished.
            modelBuilder.Entity<DocumentType>().HasData(
                new DocumentType { Id = rm, Code = "RM", Description = "Recepção de Mercadoria", OperationType = OperationType.Purchase, AffectsStock = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentType { Id = gt, Code = "GT", Description = "Guia de Transporte", OperationType = OperationType.Displacement, AffectsStock = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentType { Id = ms, Code = "MS", Description = "Movimento Interno", OperationType = OperationType.Transfer, AffectsStock = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                // Supplier requests, that a receipt can start from (DocumentRFSearchDialog).
                new DocumentType { Id = new Guid("5e0d5a7a-0002-4000-8000-000000000004"), Code = "RF", Description = "Requisição a Fornecedor", OperationType = OperationType.Purchase, AffectsStock = false, CreatedAt = seedDate, UpdatedAt = seedDate },
                // Deliveries to a customer (DocumentHeaderDialog's Exit branch).
                new DocumentType { Id = gr, Code = "GR", Description = "Guia de Remessa", OperationType = OperationType.Sale, AffectsStock = true, CreatedAt = seedDate, UpdatedAt = seedDate });

            // Which status of which document type moves stock (DBInventoryRepository reads these).
            modelBuilder.Entity<DocumentTypeDocumentStatusMapping>().HasData(
                new DocumentTypeDocumentStatusMapping { Id = new Guid("5e0d5a7a-0003-4000-8000-000000000001"), DocumentTypeId = rm, DocumentStatusId = open, MovesIncoming = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentTypeDocumentStatusMapping { Id = new Guid("5e0d5a7a-0003-4000-8000-000000000002"), DocumentTypeId = rm, DocumentStatusId = finished, MovesStockIn = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentTypeDocumentStatusMapping { Id = new Guid("5e0d5a7a-0003-4000-8000-000000000003"), DocumentTypeId = gt, DocumentStatusId = open, MovesOutgoing = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentTypeDocumentStatusMapping { Id = new Guid("5e0d5a7a-0003-4000-8000-000000000004"), DocumentTypeId = gt, DocumentStatusId = inTransit, MovesStockOut = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentTypeDocumentStatusMapping { Id = new Guid("5e0d5a7a-0003-4000-8000-000000000005"), DocumentTypeId = gt, DocumentStatusId = finished, MovesStockOut = true, MovesStockIn = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentTypeDocumentStatusMapping { Id = new Guid("5e0d5a7a-0003-4000-8000-000000000006"), DocumentTypeId = ms, DocumentStatusId = open, MovesOutgoing = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentTypeDocumentStatusMapping { Id = new Guid("5e0d5a7a-0003-4000-8000-000000000007"), DocumentTypeId = ms, DocumentStatusId = finished, MovesStockOut = true, MovesStockIn = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentTypeDocumentStatusMapping { Id = new Guid("5e0d5a7a-0003-4000-8000-000000000008"), DocumentTypeId = gr, DocumentStatusId = open, MovesOutgoing = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new DocumentTypeDocumentStatusMapping { Id = new Guid("5e0d5a7a-0003-4000-8000-000000000009"), DocumentTypeId = gr, DocumentStatusId = finished, MovesStockOut = true, CreatedAt = seedDate, UpdatedAt = seedDate });

            // Inventory counts only locations whose type has stock, and the hub can only list location types.
            modelBuilder.Entity<LocationType>().HasData(
                new LocationType { Id = new Guid("5e0d5a7a-000a-4000-8000-000000000001"), Name = "Armazém", HasStock = true, CreatedAt = seedDate, UpdatedAt = seedDate },
                new LocationType { Id = new Guid("5e0d5a7a-000a-4000-8000-000000000002"), Name = "Instalação", HasStock = false, CreatedAt = seedDate, UpdatedAt = seedDate });

            // Egg reference data that products carry; the hub can only list it.
            modelBuilder.Entity<EggProductionSystem>().HasData(
                new[] { "Biológico", "Ar Livre", "Solo", "Gaiola" }.Select((name, i) => new EggProductionSystem { Id = new Guid($"5e0d5a7a-000b-4000-8000-00000000000{i + 1}"), Name = name, CreatedAt = seedDate, UpdatedAt = seedDate }));
            // Each id ends in i + 1 for the zero-based index i, so S ends in 1 and XL in 4. The
            // template has room for one digit only, so each of these lists must stay at nine names
            // or fewer to form a valid Guid.
            modelBuilder.Entity<EggSize>().HasData(
                new[] { "S", "M", "L", "XL" }.Select((name, i) => new EggSize { Id = new Guid($"5e0d5a7a-000c-4000-8000-00000000000{i + 1}"), Name = name, CreatedAt = seedDate, UpdatedAt = seedDate }));
            // Grades follow the same index pattern: A ends in 1 and B in 2.
            modelBuilder.Entity<EggGrade>().HasData(
                new[] { "A", "B" }.Select((name, i) => new EggGrade { Id = new Guid($"5e0d5a7a-000d-4000-8000-00000000000{i + 1}"), Name = name, CreatedAt = seedDate, UpdatedAt = seedDate }));

            // lot is the only stock tracking type seeded, and the row carries nothing but its
            // code.
            modelBuilder.Entity<StockTrackingType>().HasData(
                new StockTrackingType { Id = new Guid("5e0d5a7a-0004-4000-8000-000000000001"), Code = "lot", CreatedAt = seedDate, UpdatedAt = seedDate });

            // The three lot types are told apart only by Code and carry no name or description.
            modelBuilder.Entity<LotType>().HasData(
                new LotType { Id = new Guid("5e0d5a7a-0005-4000-8000-000000000001"), Code = "purchased", CreatedAt = seedDate, UpdatedAt = seedDate },
                new LotType { Id = new Guid("5e0d5a7a-0005-4000-8000-000000000002"), Code = "hatchery", CreatedAt = seedDate, UpdatedAt = seedDate },
                new LotType { Id = new Guid("5e0d5a7a-0005-4000-8000-000000000003"), Code = "production", CreatedAt = seedDate, UpdatedAt = seedDate });

            // The pallet code comes from the HandlingUnitType.Pallet member rather than a literal,
            // so code that compares against that member matches the seeded row.
            modelBuilder.Entity<HandlingUnitType>().HasData(
                new HandlingUnitType { Id = new Guid("5e0d5a7a-0006-4000-8000-000000000001"), Code = HandlingUnitType.Pallet, Name = "Palete", Active = true, CreatedAt = seedDate, UpdatedAt = seedDate });

            // rawegg is the only product type seeded.
            modelBuilder.Entity<ProductType>().HasData(
                new ProductType { Id = new Guid("5e0d5a7a-0007-4000-8000-000000000001"), Code = "rawegg", Name = "Ovo Cru", CreatedAt = seedDate, UpdatedAt = seedDate });

            // Products and BOMs need one (ProductService refuses them without) and the hub can only list them.
            modelBuilder.Entity<ActivityStatus>().HasData(
                new ActivityStatus { Id = new Guid("5e0d5a7a-0009-4000-8000-000000000001"), Code = "active", Description = "Ativo", CreatedAt = seedDate, UpdatedAt = seedDate },
                new ActivityStatus { Id = new Guid("5e0d5a7a-0009-4000-8000-000000000002"), Code = "inactive", Description = "Inativo", CreatedAt = seedDate, UpdatedAt = seedDate });

            // Terminal types carry only a code; four are seeded.
            modelBuilder.Entity<TerminalType>().HasData(
                new TerminalType { Id = new Guid("5e0d5a7a-0008-4000-8000-000000000001"), Code = "handheld", CreatedAt = seedDate, UpdatedAt = seedDate },
                new TerminalType { Id = new Guid("5e0d5a7a-0008-4000-8000-000000000002"), Code = "fixed", CreatedAt = seedDate, UpdatedAt = seedDate },
                new TerminalType { Id = new Guid("5e0d5a7a-0008-4000-8000-000000000003"), Code = "eggHouse", CreatedAt = seedDate, UpdatedAt = seedDate },
                new TerminalType { Id = new Guid("5e0d5a7a-0008-4000-8000-000000000004"), Code = "printServer", CreatedAt = seedDate, UpdatedAt = seedDate });
        }
    }
}
