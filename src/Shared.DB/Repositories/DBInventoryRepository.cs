/*
 * Computes inventory figures from document line allocations and packaging material allocations
 * whose document is in a status that, per its document type's status mappings, moves stock in or
 * out. BuildStockQuery and BuildPackagingStockQuery each turn one side of those allocations into
 * signed movement rows: negative on the origin side, positive on the destination side.
 * BuildMovementQuery concatenates the four row sets, GetRawStockLevelsAsync joins them to their
 * entities in one database query, and GetStockLevelsAsync groups and sums them in memory. The
 * history, balance and per-product stock methods query allocations and document lines directly,
 * converting quantities to the product's own UOM. Every query reads through AsNoTracking, so
 * nothing loaded here is tracked by the context.
 */
using Data.Entities.Enums;
using Data.Entities.Interfaces;
using Microsoft.EntityFrameworkCore;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.DB.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Shared.DB.Repositories
{
    public class DBInventoryRepository : IInventoryRepository
    {
        /// <summary>
        /// The only data source read by the methods shown; every query below is built on it.
        /// </summary>
        protected readonly AppDbContext _dbContext;
        protected readonly IProductRepository _productRepository;
        protected readonly IProductTypeRepository _productTypeRepository;
        protected readonly IStockTrackingTypeRepository _stockTrackingTypeRepository;

        public DBInventoryRepository(AppDbContext dbContext, IProductRepository productRepository, IProductTypeRepository productTypeRepository, IStockTrackingTypeRepository stockTrackingTypeRepository)
        {
            _dbContext = dbContext;
            _productRepository = productRepository;
            _productTypeRepository = productTypeRepository;
            _stockTrackingTypeRepository = stockTrackingTypeRepository;
        }

        /// <summary>
        /// isOrigin picks which side of the allocation the location and handling unit filters
        /// compare, so one filter yields outflows from a location on the origin pass and inflows to
        /// it on the destination pass. A null filter returns the query unchanged.
        /// </summary>
        private IQueryable<T> ApplyFilters<T>(IQueryable<T> query, InventoryFilter filter, bool isOrigin, bool isPM) where T : class, IAllocationEntity
        {
            if (filter == null) return query;

            // Date
            if (filter.EndDate.HasValue)
            {
                // Makes EndDate inclusive of its whole day: an EndDate at 09:00 keeps every
                // document dated before 00:00 of the following day.
                query = query.Where(dla => dla.Document.Date < filter.EndDate.Value.Date.AddDays(1));
            }

            // Tracking Filters
            if (filter.ProductId.HasValue)
            {
                query = query.Where(dla => dla.ProductId == filter.ProductId.Value);
            }
            if (filter.ProductTypeId.HasValue)
            {
                query = query.Where(dla => dla.Product.ProductTypeId == filter.ProductTypeId.Value);
            }
            if (filter.LocationId.HasValue)
            {
                query = query.Where(dla => (isOrigin ? dla.OriginLocationId : dla.DestinationLocationId) == filter.LocationId.Value);
            }
            if (filter.HandlingUnitId.HasValue)
            {
                query = query.Where(dla => (isOrigin ? dla.OriginHandlingUnitId : dla.DestinationHandlingUnitId) == filter.HandlingUnitId.Value);
            }
            if (!string.IsNullOrWhiteSpace(filter.LotCode))
            {
                // Substring match on the lot code; once LotCode is given, allocations without a
                // lot drop out.
                query = query.Where(dla => dla.Lot != null && dla.Lot.Code.Contains(filter.LotCode));
            }

            return query;
        }

        /// <summary>
        /// Builds one side of the product movements: origin rows (isOrigin true) are stock leaving
        /// a location, destination rows are stock arriving. A row counts only if its location's
        /// type has stock and the document's current status maps, for its document type, to
        /// MovesStockOut (origin) or MovesStockIn (destination).
        /// </summary>
        private IQueryable<MovementProjection> BuildStockQuery(InventoryFilter filter, bool isOrigin)
        {
            // Start with allocations
            var allocations = _dbContext.DocumentLineAllocations.AsNoTracking();

            // Filter by Location Type HasStock
            if (isOrigin)
            {
                allocations = allocations.Where(dla => dla.OriginLocation != null && dla.OriginLocation.Type != null && dla.OriginLocation.Type.HasStock);
            }
            else
            {
                allocations = allocations.Where(dla => dla.DestinationLocation != null && dla.DestinationLocation.Type != null && dla.DestinationLocation.Type.HasStock);
            }

            // Apply generic filters
            var filteredAllocations = ApplyFilters(allocations, filter, isOrigin, false);

            // Apply semantic status filtering and project
            var movingAllocations = filteredAllocations
                .Where(dla => dla.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dla.Document.DocumentStatus!.Id &&
                    (isOrigin ? mapping.MovesStockOut : mapping.MovesStockIn)));

            // Out quantities are negated so a plain sum gives the net balance: moving 10 from
            // stock location A to stock location B yields -10 at A and +10 at B. Product rows are
            // always Available, and the .Value reads assume these ids are set on every matching
            // row.
            return movingAllocations.Select(dla => new MovementProjection
            {
                DocumentId = dla.DocumentId!.Value,
                ProductId = dla.ProductId!.Value,
                HandlingUnitId = isOrigin ? dla.OriginHandlingUnitId : dla.DestinationHandlingUnitId,
                LotId = dla.LotId,
                LocationId = (isOrigin ? dla.OriginLocationId : dla.DestinationLocationId)!.Value,
                Quantity = isOrigin ? -dla.Quantity : dla.Quantity,
                UOMId = dla.UOMId!.Value,
                UOMFactor = dla.UOMFactor,
                Date = dla.Document.Date,
                Direction = isOrigin ? StockMovementDirection.OUT : StockMovementDirection.IN,
                Status = StockStatus.Available
            });
        }

        /// <summary>
        /// Same projection for packaging material allocations, but with no HasStock check on the
        /// location type. Its Status depends on StockMovementType.
        /// </summary>
        private IQueryable<MovementProjection> BuildPackagingStockQuery(InventoryFilter filter, bool isOrigin)
        {
            var packaging = _dbContext.PackagingMaterialAllocations.AsNoTracking();
            var filteredPackaging = ApplyFilters(packaging, filter, isOrigin, true);

            // Apply semantic status filtering and project
            var movingAllocations = filteredPackaging
                .Where(dla => dla.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dla.Document.DocumentStatus!.Id &&
                    (isOrigin ? mapping.MovesStockOut : mapping.MovesStockIn)));

            // IN rows are Available. DAMAGED rows are Available when leaving and ReservedToPack
            // when arriving. Any other type is ReservedToPack. For example, a DAMAGED allocation
            // of 5 from A to B gives -5 Available at A and +5 ReservedToPack at B.
            return movingAllocations.Select(dla => new MovementProjection
            {
                DocumentId = dla.DocumentId!.Value,
                ProductId = dla.ProductId!.Value,
                HandlingUnitId = isOrigin ? dla.OriginHandlingUnitId : dla.DestinationHandlingUnitId,
                LotId = dla.LotId,
                LocationId = (isOrigin ? dla.OriginLocationId : dla.DestinationLocationId)!.Value,
                Quantity = isOrigin ? -dla.Quantity : dla.Quantity,
                UOMId = dla.UOMId!.Value,
                UOMFactor = dla.UOMFactor,
                Date = dla.Document.Date,
                Direction = isOrigin ? StockMovementDirection.OUT : StockMovementDirection.IN,
                Status = dla.StockMovementType == StockMovementType.IN ? StockStatus.Available : (dla.StockMovementType == StockMovementType.DAMAGED ? (isOrigin ? StockStatus.Available : StockStatus.ReservedToPack) : StockStatus.ReservedToPack)
            });
        }

        /// <summary>
        /// The same filter is applied to all four branches. Concat keeps duplicate rows, so a
        /// transfer between two stock locations contributes both its out row and its in row.
        /// </summary>
        private IQueryable<MovementProjection> BuildMovementQuery(InventoryFilter filter)
        {
            var productsOrigin = BuildStockQuery(filter, true);
            var packagingOrigin = BuildPackagingStockQuery(filter, true);
            var productsDest = BuildStockQuery(filter, false);
            var packagingDest = BuildPackagingStockQuery(filter, false);

            return productsOrigin.Concat(packagingOrigin).Concat(productsDest).Concat(packagingDest);
        }

        /// <summary>
        /// Returns one row per movement with a signed quantity, not aggregated. Product, location
        /// and UOM are inner joins, so a movement whose id matches no row is dropped. Handling unit
        /// and lot use DefaultIfEmpty, so their absence leaves null instead of removing the row.
        /// </summary>
        public async Task<List<RawStockLevel>> GetRawStockLevelsAsync(InventoryFilter? filter = null)
        {
            var movements = BuildMovementQuery(filter);

            var query = from m in movements
                        join product in _dbContext.Products.AsNoTracking() on (Guid?)m.ProductId equals product.Id
                        from hu in _dbContext.HandlingUnits.AsNoTracking().Where(h => h.Id == m.HandlingUnitId).DefaultIfEmpty()
                        from lot in _dbContext.Lots.AsNoTracking().Where(l => l.Id == m.LotId).DefaultIfEmpty()
                        join location in _dbContext.Locations.AsNoTracking() on (Guid?)m.LocationId equals location.Id
                        join uom in _dbContext.UOMs.AsNoTracking() on (Guid?)m.UOMId equals uom.Id
                        select new RawStockLevel
                        {
                            Product = product,
                            HandlingUnit = hu,
                            Lot = lot,
                            Location = location,
                            Quantity = m.Quantity,
                            UOM = uom,
                            UOMFactor = m.UOMFactor,
                            Status = m.Status
                        };

            // The whole union and all its joins run as a single query here.
            return await query.ToListAsync();
        }

        /// <summary>
        /// Common shape for all four movement branches, so they can be concatenated into one query.
        /// DocumentId, Date and Direction are carried along but not read by GetRawStockLevelsAsync.
        /// </summary>
        private class MovementProjection
        {
            public Guid DocumentId { get; set; }
            public Guid ProductId { get; set; }
            public Guid? HandlingUnitId { get; set; }
            public Guid? LotId { get; set; }
            public Guid LocationId { get; set; }
            public double Quantity { get; set; }
            public Guid UOMId { get; set; }
            public double UOMFactor { get; set; }
            public DateTime Date { get; set; }
            public required StockMovementDirection Direction { get; set; }
            public required StockStatus Status { get; set; }
        }

        /// <summary>
        /// Groups the raw rows in memory by product, handling unit, lot, location and UOM. Quantity
        /// is the net sum of a group and Available sums only its Available rows. For example, +10
        /// Available, -3 Available and +4 ReservedToPack give Quantity 11 and Available 7.
        /// Quantities stay in the allocation UOM, which is why UOM is part of the key.
        /// </summary>
        public async Task<List<StockLevel>> GetStockLevelsAsync(InventoryFilter? filter = null)
        {
            var rawLevels = await GetRawStockLevelsAsync(filter);

            return rawLevels
                .GroupBy(m => new
                {
                    ProductId = m.Product.Id,
                    HandlingUnitId = m.HandlingUnit?.Id,
                    LotId = m.Lot?.Id,
                    LocationId = m.Location.Id,
                    UOMId = m.UOM.Id
                })
                .Select(g =>
                {
                    // UOMFactor is taken from the first row of the group, not summed or checked
                    // against the other rows.
                    var first = g.First();
                    return new StockLevel
                    {
                        Product = first.Product,
                        Location = first.Location,
                        HandlingUnit = first.HandlingUnit,
                        Lot = first.Lot,
                        UOM = first.UOM,
                        UOMFactor = first.UOMFactor,
                        Quantity = g.Sum(x => x.Quantity),
                        Available = g.Where(x => x.Status == StockStatus.Available).Sum(x => x.Quantity)
                    };
                })
                .ToList();
        }


        /// <summary>
        /// Lists handling units that have a positive net quantity in the location, optionally
        /// restricted to one product type. A unit is listed if any of its product, lot or UOM
        /// groups is positive.
        /// </summary>
        public async Task<List<HandlingUnit>> GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[]? includes = null)
        {
            var stockLevels = await GetStockLevelsAsync(new InventoryFilter
            {
                LocationId = locationId,
                ProductTypeId = productTypeId
            });

            // Stock held outside any handling unit yields a null id, which matches no handling
            // unit row in the query below.
            var handlingUnitIds = stockLevels
                .Where(sl => sl.Quantity > 0)
                .Select(sl => sl.HandlingUnit?.Id)
                .Distinct()
                .ToList();

            var query = _dbContext.HandlingUnits
                .AsNoTracking()
                .Where(entity => handlingUnitIds.Contains(entity.Id!.Value));

            if (includes != null)
            {
                // Each entry is an Include navigation path given as a string.
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }
            }

            query = query.OrderBy(entity => entity.LabelCode);

            return await query.ToListAsync();
        }

        /// <summary>
        /// Returns the movements of one product, with outs negative and quantities converted to the
        /// product's UOM. For example, 2 units with UOMFactor 12 and a product UOM factor of 1 give
        /// 24. Only StartDate is read from the filter, and it is applied in memory after loading.
        /// Without it, the list comes back in whatever order the database returns.
        /// </summary>
        public async Task<List<StockMovement>> GetStockHistoryAsync(Guid productId, InventoryFilter? filter = null)
        {
            // Pre-filter shared by both branches: either side is a stock location and the current
            // status moves stock in some direction. Each branch then narrows to its own side and
            // direction.
            var allocations = _dbContext.DocumentLineAllocations.AsNoTracking()
                .Where(dla => dla.ProductId == productId)
                .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
                .Where(dla =>
                    (dla.OriginLocation!.Type!.HasStock) ||
                    (dla.DestinationLocation!.Type!.HasStock))
                .Where(dla => dla.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dla.Document.DocumentStatus!.Id &&
                    (mapping.MovesStockIn || mapping.MovesStockOut)));

            // A transfer between two stock locations appears twice, once per branch, each with its
            // own location.
            var query = allocations
            .Where(dla => dla.OriginLocation!.Type!.HasStock && dla.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                mapping.DocumentStatusId == dla.Document.DocumentStatus!.Id && mapping.MovesStockOut))
            .Select(dla => new StockMovement
            {
                Date = dla.Document.Date,
                Quantity = -dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor,
                Location = dla.OriginLocation!,
                Document = dla.Document
            })
            .Concat(
                allocations
                .Where(dla => dla.DestinationLocation!.Type!.HasStock && dla.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dla.Document.DocumentStatus!.Id && mapping.MovesStockIn))
                .Select(dla => new StockMovement
                {
                    Date = dla.Document.Date,
                    Quantity = dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor,
                    Location = dla.DestinationLocation!,
                    Document = dla.Document
                })
            );

            // Loads the product's full history before any date filtering.
            var list = await query.ToListAsync();

            if (filter?.StartDate.HasValue == true)
            {
                // Sorting by date is required, because FindStartIndex is a binary search.
                list = list.OrderBy(lineMovement => lineMovement.Date).ToList();
                // Index of the first movement on or after the start day. It equals list.Count when
                // every movement is earlier.
                var first = FindStartIndex(list, filter.StartDate.Value);
                if (first >= list.Count)
                {
                    list = new List<StockMovement>();
                }
                else
                {
                    list = list.GetRange(first, list.Count - first);
                }
            }

            return list;
        }

        /// <summary>
        /// Lower-bound binary search on the calendar date only, ignoring time of day. It returns 0
        /// for an empty list. For example, with days 1, 3, 3, 5 and start day 3: mid 1 is not
        /// earlier, so high becomes 0; mid 0 is earlier, so low becomes 1; the loop ends and 1 is
        /// returned.
        /// </summary>
        private int FindStartIndex(List<StockMovement> list, DateTime startDate)
        {
            int low = 0;
            int high = list.Count - 1;
            while (low <= high)
            {
                int mid = (low + high) / 2;
                if (list[mid].Date.Date < startDate.Date)
                {
                    low = mid + 1;
                }
                else
                {
                    high = mid - 1;
                }
            }
            return low;
        }

        /// <summary>
        /// Runs five separate aggregate queries for one product, all converted to its UOM. OnHand
        /// comes from allocations; Incoming, Outgoing and InTransit come from document lines,
        /// selected by the status mapping flags.
        /// </summary>
        public async Task<StockBalance> GetStockBalanceAsync(Guid productId)
        {
            // Source: DocumentLineAllocation (filtered by Location Type HasStock & status mapping)
            var stockIn = await _dbContext.DocumentLineAllocations.AsNoTracking()
                .Where(dla => dla.ProductId == productId)
                .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
                .Where(dla => dla.DestinationLocationId != null && dla.DestinationLocation!.Type!.HasStock)
                .Where(dla => dla.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dla.Document.DocumentStatus!.Id &&
                    mapping.MovesStockIn))
                .SumAsync(dla => dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor);

            var stockOut = await _dbContext.DocumentLineAllocations.AsNoTracking()
                .Where(dla => dla.ProductId == productId)
                .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
                .Where(dla => dla.OriginLocationId != null && dla.OriginLocation!.Type!.HasStock)
                .Where(dla => dla.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dla.Document.DocumentStatus!.Id &&
                    mapping.MovesStockOut))
                .SumAsync(dla => dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor);

            // Net stock across all stock locations: 30 in and 12 out give 18 on hand.
            double onHand = stockIn - stockOut;

            // Source: DocumentLine
            // Outgoing: status mapping moves outgoing
            var outgoing = await _dbContext.DocumentLines.AsNoTracking()
                .Where(dl => dl.ProductId == productId)
                .Where(dl => dl.Document != null && dl.Document.DocumentStatus != null && dl.Document.DocumentType != null)
                .Where(dl => dl.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dl.Document.DocumentStatus!.Id &&
                    mapping.MovesOutgoing))
                .SumAsync(dl => dl.Quantity * dl.UOMFactor / dl.Product.UOM.Factor);

            // Incoming: status mapping moves incoming
            var incoming = await _dbContext.DocumentLines.AsNoTracking()
                .Where(dl => dl.ProductId == productId)
                .Where(dl => dl.Document != null && dl.Document.DocumentStatus != null && dl.Document.DocumentType != null)
                .Where(dl => dl.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dl.Document.DocumentStatus!.Id &&
                    mapping.MovesIncoming))
                .SumAsync(dl => dl.Quantity * dl.UOMFactor / dl.Product.UOM.Factor);

            // Counts lines of documents whose status code is "in_transit" and whose mapping for
            // that status moves stock out.
            double inTransit = await _dbContext.DocumentLines.AsNoTracking()
                .Where(dl => dl.ProductId == productId)
                .Where(dl => dl.Document != null && dl.Document.DocumentStatus != null && dl.Document.DocumentStatus.Code == "in_transit" && dl.Document.DocumentType != null)
                .Where(dl => dl.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dl.Document.DocumentStatus!.Id &&
                    mapping.MovesStockOut))
                .SumAsync(dl => dl.Quantity * dl.UOMFactor / dl.Product.UOM.Factor);

            return new StockBalance
            {
                OnHand = onHand,
                Incoming = incoming,
                InTransit = inTransit,
                Outgoing = outgoing,
            };
        }

        /// <summary>
        /// Same net calculation as OnHand, but for many products in one grouped database query.
        /// Products with no qualifying movement get no key in the result, so callers must handle a
        /// missing entry.
        /// </summary>
        public async Task<Dictionary<Guid, double>> GetCurrentStockForProductsAsync(List<Guid> productIds)
        {
            // The productIds list is used inside the query in the Contains check.
            var allocationsIn = _dbContext.DocumentLineAllocations
                .AsNoTracking()
                .Where(dla => productIds.Contains(dla.ProductId!.Value))
                .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
                .Where(dla => dla.DestinationLocationId != null && dla.DestinationLocation!.Type!.HasStock)
                .Where(dla => dla.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dla.Document.DocumentStatus!.Id &&
                    mapping.MovesStockIn))
                .Select(dla => new
                {
                    ProductId = dla.ProductId,
                    Quantity = (dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor)
                });

            var allocationsOut = _dbContext.DocumentLineAllocations
                .AsNoTracking()
                .Where(dla => productIds.Contains(dla.ProductId!.Value))
                .Where(dla => dla.Document != null && dla.Document.DocumentStatus != null)
                .Where(dla => dla.OriginLocationId != null && dla.OriginLocation!.Type!.HasStock)
                .Where(dla => dla.Document.DocumentType!.DocumentTypeDocumentStatusMappings.Any(mapping =>
                    mapping.DocumentStatusId == dla.Document.DocumentStatus!.Id &&
                    mapping.MovesStockOut))
                .Select(dla => new
                {
                    ProductId = dla.ProductId,
                    Quantity = (-dla.Quantity * dla.UOMFactor / dla.Product.UOM.Factor)
                });

            // In rows are positive and out rows negative, so the grouped sum below is the net
            // stock per product.
            var combinedQuery = allocationsIn.Concat(allocationsOut);

            var groupedResult = await combinedQuery
                .GroupBy(x => x.ProductId)
                .Select(g => new
                {
                    ProductId = g.Key,
                    TotalStock = g.Sum(x => x.Quantity)
                })
                .ToListAsync();

            // ProductId is nullable in the projection; .Value assumes every group key is set.
            return groupedResult.ToDictionary(x => x.ProductId!.Value, x => x.TotalStock);
        }
    }
}
