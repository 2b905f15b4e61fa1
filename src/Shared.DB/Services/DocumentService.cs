/*
 * Saves, synchronizes and queries documents made of lines, per-line allocations and
 * packaging-material allocations, on top of a generic entity service base. SaveDocumentAsync is
 * the main write path. It validates the document, turns attached navigation objects into
 * foreign-key ids, and opens a transaction. It then copies names, addresses and unit factors from
 * referenced records onto the document, numbers and barcodes new documents, and creates any new
 * lots and handling units the allocations refer to. Finally it writes the document row and
 * reconciles its child rows against the database. SyncAsync and SyncManyAsync take a separate path
 * for client synchronization that skips the enrichment steps and compares UpdatedAt stamps
 * instead. The remaining public methods mostly forward to the document repository.
 */
using System;
using System.Threading.Tasks;
using System.Text.Json;
using System.Linq;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore.Storage;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.DB.Interfaces;
using Shared.Common;
using Shared.Common.Validators;
using Shared.Data.DbContexts;

namespace Shared.DB.Services;

/// <summary>
/// The base class supplies _dbContext, _entityEventStore, AddAsync, UpdateAsync and FindByIdAsync,
/// which this service uses for the document row itself. Child rows, lots and handling units go
/// through the repositories held below. All of them share one injected context, which is why a
/// single transaction opened on _dbContext can cover every write.
/// </summary>
public class DocumentService : BaseDBEntityService<Document>, IDocumentService
{
    /// <summary>
    /// Most of these repositories are used only for lookups that copy display data onto the
    /// document. The lot, handling unit, document line and allocation repositories also insert,
    /// update or delete rows during a save.
    /// </summary>
    private readonly ICountryRepository _countryRepository;
    private readonly ICustomerRepository _customerRepository;
    private readonly IDocumentRepository _documentRepository;
    private readonly IDocumentLineRepository _documentLineRepository;
    private readonly IDocumentLineAllocationRepository _documentLineAllocationRepository;
    private readonly IDocumentStatusRepository _documentStatusRepository;
    private readonly IDocumentTypeRepository _documentTypeRepository;
    private readonly IDriverRepository _driverRepository;
    private readonly IEmployeeRepository _employeeRepository;
    private readonly IHandlingUnitTypeRepository _handlingUnitTypeRepository;
    private readonly IHandlingUnitRepository _handlingUnitRepository;
    private readonly ILocationRepository _locationRepository;
    private readonly ILotRepository _lotRepository;
    private readonly ILotTypeRepository _lotTypeRepository;
    private readonly IPackagingMaterialAllocationRepository _packagingMaterialAllocationRepository;
    private readonly IProductRepository _productRepository;
    private readonly ISeriesRepository _seriesRepository;
    private readonly ISupplierRepository _supplierRepository;
    private readonly IUOMRepository _uomRepository;
    private readonly IVehicleRepository _vehicleRepository;

    /// <summary>
    /// One validator instance is created per service and used only by AssertDocumentIsValid. Its
    /// rules and Reason text come from DocumentValidator itself.
    /// </summary>
    private readonly DocumentValidator _documentValidator = new DocumentValidator();

    /// <summary>
    /// The document repository is handed to the base as its entity repository and also kept in
    /// _documentRepository for the document-specific queries. dbContext and entityEventStore are
    /// stored only by the base.
    /// </summary>
    public DocumentService(
        AppDbContext dbContext,

        ICountryRepository countryRepository,
        ICustomerRepository customerRepository,
        IDocumentRepository documentRepository,
        IDocumentLineRepository documentLineRepository,
        IDocumentLineAllocationRepository documentLineAllocationRepository,
        IDocumentStatusRepository documentStatusRepository,
        IDocumentTypeRepository documentTypeRepository,
        IDriverRepository driverRepository,
        IEmployeeRepository employeeRepository,
        IHandlingUnitRepository handlingUnitRepository,
        IHandlingUnitTypeRepository handlingUnitTypeRepository,
        ILocationRepository locationRepository,
        ILotRepository lotRepository,
        ILotTypeRepository lotTypeRepository,
        IPackagingMaterialAllocationRepository packagingMaterialAllocationRepository,
        IProductRepository productRepository,
        ISeriesRepository seriesRepository,
        ISupplierRepository supplierRepository,
        IUOMRepository uomRepository,
        IVehicleRepository vehicleRepository,

        IEntityEventStore entityEventStore
        ) : base(dbContext, documentRepository, entityEventStore)
    {
        _countryRepository = countryRepository;
        _customerRepository = customerRepository;
        _documentRepository = documentRepository;
        _documentLineRepository = documentLineRepository;
        _documentLineAllocationRepository = documentLineAllocationRepository;
        _documentStatusRepository = documentStatusRepository;
        _documentTypeRepository = documentTypeRepository;
        _employeeRepository = employeeRepository;
        _driverRepository = driverRepository;
        _handlingUnitRepository = handlingUnitRepository;
        _handlingUnitTypeRepository = handlingUnitTypeRepository;
        _locationRepository = locationRepository;
        _lotRepository = lotRepository;
        _lotTypeRepository = lotTypeRepository;
        _packagingMaterialAllocationRepository = packagingMaterialAllocationRepository;
        _productRepository = productRepository;
        _seriesRepository = seriesRepository;
        _supplierRepository = supplierRepository;
        _uomRepository = uomRepository;
        _vehicleRepository = vehicleRepository;
    }


    /// <summary>
    /// seriesId, includes and includeDeleted are passed to the repository unchanged; filtering and
    /// eager loading happen there.
    /// </summary>
    public async Task<List<Document>> GetAllAsync(Guid? seriesId = null, string[]? includes = default, bool includeDeleted = false)
    {
        return await _documentRepository.GetAllAsync(seriesId, includes, includeDeleted);
    }

    /// <summary>
    /// Looks up the status by its code and writes both the navigation and the id before calling the
    /// base UpdateAsync. It therefore skips validation, the redundant-field refresh, child
    /// synchronization and the explicit transaction that SaveDocumentAsync applies.
    /// </summary>
    public async Task<Document> SetDocumentStatusAsync(Guid documentId, string documentStatusCode)
    {
        var document = await FindByIdAsync(documentId);
        var documentStatus = await _documentStatusRepository.FindByCodeAsync(documentStatusCode);

        document.DocumentStatus = documentStatus;
        // The id is read with the null-forgiving operator, so the status record returned for the
        // code must carry a value.
        document.DocumentStatusId = documentStatus.Id!.Value;

        return await UpdateAsync(document);
    }

    /// <summary>
    /// Copies descriptive values from referenced records onto the document, its lines and its line
    /// allocations, so the stored rows keep names, codes and unit factors as they were at save
    /// time. It expects SeriesId and DocumentTypeId to be set. Each optional reference is resolved
    /// only when its id has a value, and several missing records raise an exception that aborts the
    /// surrounding save.
    /// </summary>
    private async Task FillRedundantFields(Document document)
    {
        // The document has no Id until the base AddAsync runs. This flag therefore tells a first
        // save from an edit, and that choice decides which employee name below is refreshed.
        bool isCreating = !document.Id.HasValue;

        var series = await _seriesRepository.FindByIdAsync(document.SeriesId!.Value);
        var documentType = await _documentTypeRepository.FindByIdAsync(document.DocumentTypeId!.Value);

        // Type code and series code are filled before FillBarcode runs, which builds the barcode
        // from exactly these two values.
        document.DocumentTypeCode = documentType.Code;
        document.DocumentTypeDescription = documentType.Description;
        document.SeriesCode = series.Code;

        if (document.SupplierId.HasValue)
        {
            var supplier = await _supplierRepository.FindByIdAsync(document.SupplierId.Value);
            document.SupplierName = supplier.Name;
        }

        if (document.CustomerId.HasValue)
        {
            var customer = await _customerRepository.FindByIdAsync(document.CustomerId.Value);
            document.CustomerName = customer.Name;
        }

        // The vehicle, origin location, destination location, countries and employees are checked
        // for null and fail with an exception when missing.
        if (document.VehicleId.HasValue)
        {
            var vehicle = await _vehicleRepository.FindByIdAsync(document.VehicleId.Value);
            if (vehicle == null)
            {
                throw new Exception("Veiculo não encontrado (FillRedundantFields)");
            }
            document.VehicleModel = vehicle.Model;
            document.VehicleLicensePlate = vehicle.LicensePlate;
        }

        if (document.DriverId.HasValue)
        {
            var driver = await _driverRepository.FindByIdAsync(document.DriverId.Value);
            document.DriverName = driver.Name;
        }

        if (document.OriginLocationId.HasValue)
        {
            var originLocation = await _locationRepository.FindByIdAsync(document.OriginLocationId.Value);
            if (originLocation == null)
            {
                throw new Exception("Local origem inválido");
            }
            document.OriginLocationName = originLocation.Name;
            var originTopLocation = originLocation;
            // Climbs the parent chain until it reaches a location with no ParentId. Address, city,
            // postal code and country come from that root, while the name stays that of the chosen
            // location. For example, a shelf inside a room inside a building takes its address
            // from the building. A broken parent link throws instead of stopping early.
            while (originTopLocation.ParentId.HasValue)
            {
                originTopLocation = await _locationRepository.FindByIdAsync(originTopLocation.ParentId.Value);
                if (originTopLocation == null)
                {
                    throw new Exception("Local origem inválido");
                }
            }
            document.OriginLocationAddress = originTopLocation.Address;
            document.OriginLocationCity = originTopLocation.City;
            document.OriginLocationPostalCode = originTopLocation.PostalCode;
            // A country is optional on the root location. Without one, OriginLocationCountryName
            // keeps whatever value it already had.
            if (originTopLocation.CountryId.HasValue)
            {
                var country = await _countryRepository.FindByIdAsync(originTopLocation.CountryId.Value);
                if (country == null)
                {
                    throw new Exception("País inválido");
                }
                document.OriginLocationCountryName = country.Name;
            }
        }

        if (document.DestinationLocationId.HasValue)
        {
                // Same steps as for the origin: the name comes from the chosen location, and the
                // address and country come from the top of its parent chain.
                var destinationLocation = await _locationRepository.FindByIdAsync(document.DestinationLocationId.Value);
                if (destinationLocation == null)
                {
                    throw new Exception("Local inválido");
                }
                document.DestinationLocationName = destinationLocation.Name;
                var topLocation = destinationLocation;
                while (topLocation.ParentId.HasValue)
                {
                    topLocation = await _locationRepository.FindByIdAsync(topLocation.ParentId.Value);
                    if (topLocation == null)
                    {
                        throw new Exception("Local inválido");
                    }
                }
                document.DestinationLocationAddress = topLocation.Address;
                document.DestinationLocationCity = topLocation.City;
                document.DestinationLocationPostalCode = topLocation.PostalCode;
				if (topLocation.CountryId.HasValue)
				{
                	var country = await _countryRepository.FindByIdAsync(topLocation.CountryId.Value);
                	if (country == null)
                	{
                	    throw new Exception("País inválido");
                	}
                	document.DestinationLocationCountryName = country.Name;
				}
        }

        // A new document records only its creator's name and an edited one only its updater's
        // name. Each is set only when the matching employee id is present.
        if (isCreating)
        {
            if (document.CreatedByEmployeeId.HasValue)
            {
                var createdByEmployee = await _employeeRepository.FindByIdAsync(document.CreatedByEmployeeId.Value);
                if (createdByEmployee == null)
                {
                    throw new Exception("Funcionário inválido");
                }
                document.CreatedByEmployeeName = createdByEmployee.Name;
            }
        }
        else
        {
            if (document.UpdatedByEmployeeId.HasValue)
            {
                var updatedByEmployee = await _employeeRepository.FindByIdAsync(document.UpdatedByEmployeeId.Value);
                if (updatedByEmployee == null)
                {
                    throw new Exception("Funcionário inválido");
                }
                document.UpdatedByEmployeeName = updatedByEmployee.Name;
            }
        }

        // The loop reads DocumentLines directly, so the collection must still be attached at this
        // point. _SaveDocumentAsync detaches it only later, inside the same save.
        foreach (var documentLine in document.DocumentLines)
        {
            // Section and note lines carry no product or unit. They are skipped entirely, so
            // neither they nor their allocations are required to have ProductId or UOMId.
            if (documentLine.LineType != "section" && documentLine.LineType != "note")
            {
                if (documentLine.Product != null)
                {
                    if (!documentLine.ProductId.HasValue)
                    {
                        documentLine.ProductId = documentLine.Product.Id;
                    }
                }
                // When the client sent only the embedded product object, its Id is copied into
                // ProductId first. An explicit ProductId wins over a differing embedded product.
                // The object is then dropped so the repository writes only the key.
                documentLine.Product = null; // product is sent by value but should not be used by UpdateAsync

                if (documentLine.UOM != null)
                {
                    if (!documentLine.UOMId.HasValue)
                    {
                        documentLine.UOMId = documentLine.UOM.Id;
                    }
                }
                documentLine.UOM = null; // UOM is sent by value but should not be used by UpdateAsync

                // Both ids must resolve at this point; a line of any other type without a product
                // or unit fails here.
                var product = await _productRepository.FindByIdAsync(documentLine.ProductId!.Value);
                if (product == null)
                {
                    throw new Exception("Produto não econtrado (FillRedundantFields)");
                }
                var uom = await _uomRepository.FindByIdAsync(documentLine.UOMId!.Value);
                if (uom == null)
                {
                    throw new Exception("Unidade não econtrada (FillRedundantFields)");
                }
                documentLine.Description = product.Name;
                documentLine.ProductReference = product.Reference;
                documentLine.UOMName = uom.Name;
                documentLine.UOMAbbreviation = uom.Abbreviation;
                documentLine.UOMFactor = uom.Factor;
                // Base quantities are the entered quantities times the unit factor. For example, a
                // Quantity of 3 in a unit with Factor 12 gives a BaseQuantity of 36, and
                // OrderedQuantity is converted the same way.
                documentLine.BaseQuantity = documentLine.Quantity * uom.Factor;
                documentLine.OrderedBaseQuantity = documentLine.OrderedQuantity * uom.Factor;

                // Allocations get the same id-from-object handling and unit data as their line.
                // They use their own product and unit ids, which may differ from the line's.
                // Unlike the line, an allocation's Description and ProductReference are not
                // filled.
                if (documentLine.DocumentLineAllocations != null)
                {
                    foreach (var documentLineAllocation in documentLine.DocumentLineAllocations!)
                    {
                        if (documentLineAllocation.Product != null)
                        {
                            if (!documentLineAllocation.ProductId.HasValue)
                            {
                                documentLineAllocation.ProductId = documentLineAllocation.Product.Id;
                            }
                        }
                        documentLineAllocation.Product = null; // product is sent by value but should not be used by UpdateAsync

                        if (documentLineAllocation.UOM != null)
                        {
                            if (!documentLineAllocation.UOMId.HasValue)
                            {
                                documentLineAllocation.UOMId = documentLineAllocation.UOM.Id;
                            }
                        }
                        documentLineAllocation.UOM = null; // UOM is sent by value but should not be used by UpdateAsync

                        var allocationProduct = await _productRepository.FindByIdAsync(documentLineAllocation.ProductId!.Value);
                        if (allocationProduct == null)
                        {
                            throw new Exception("Produto não econtrado (FillRedundantFields)");
                        }
                        var allocationUom = await _uomRepository.FindByIdAsync(documentLineAllocation.UOMId!.Value);
                        if (allocationUom == null)
                        {
                            throw new Exception("Unidade não econtrada (FillRedundantFields)");
                        }
                        documentLineAllocation.UOMName = allocationUom.Name;
                        documentLineAllocation.UOMAbbreviation = allocationUom.Abbreviation;
                        documentLineAllocation.UOMFactor = allocationUom.Factor;
                        documentLineAllocation.BaseQuantity = documentLineAllocation.Quantity * allocationUom.Factor;
		            }
	            }
            }
        }
    }

    /// <summary>
    /// The number is the repository's current maximum for the same type and series plus one.
    /// SaveDocumentAsync calls this only for new documents, inside its transaction.
    /// </summary>
    private async Task FillNumber(Document document)
    {
        document.Number = await GetNextNumber(document.DocumentTypeId!.Value, document.SeriesId!.Value);
        await Task.CompletedTask;
    }

    private async Task FillBarcode(Document document)
    {
        // The barcode is the type code, a dot, the series code, and the number zero-padded to six
        // digits. For example, type "FT", series "A" and number 42 give "FT.A000042". Numbers of
        // seven or more digits are written in full, so the barcode grows longer.
        document.Barcode = document.DocumentTypeCode + "." + document.SeriesCode + document.Number.ToString("D6");
        await Task.CompletedTask;
    }

    /// <summary>
    /// Makes sure every allocation on a lot-tracked product points to a stored lot, inserting new
    /// lots where needed. It also strips lot data from allocations on products that are not
    /// lot-tracked. Lot types and series are loaded once up front and matched in memory inside the
    /// loop.
    /// </summary>
    private async Task AutoGenerateLots(Document document)
    {
        var lotTypes = await _lotTypeRepository.GetAllAsync();
        var allSeries = await _seriesRepository.GetAllAsync();

        foreach (var documentLine in document.DocumentLines)
        {
            if (documentLine.LineType != "section" && documentLine.LineType != "note")
            {
                // A line with no allocations contributes nothing. Section and note lines are
                // skipped as in FillRedundantFields.
                foreach (var documentLineAllocation in documentLine.DocumentLineAllocations ?? [])
                {
                    // Getting the Product relationship here as we don't need it to be returned
                    // with the document and we need it only to check the StockTrackingType code
                    var product = await _productRepository.FindByIdAsync(documentLine.ProductId!.Value, new string[]{"EggProductionSystem", "StockTrackingType"});

                    // we handle both optional and null lot situation here
                    var originalLot = documentLineAllocation.Lot;

                    // The tracking type is read from the line's product, not the allocation's own
                    // ProductId. The product is loaded together with its StockTrackingType, which
                    // must be present for this check to work.
                    if (product.StockTrackingType.Code != "lot")
                    {
                        // product tracking type is not "lot", so we remove any lot related info
                        documentLineAllocation.Lot = null;
                        documentLineAllocation.LotId = null;
                    }
                    else
                    {
                        // A lot-tracked product requires every one of its allocations to carry a
                        // Lot object, even when the lot already exists. A LotId on its own is not
                        // enough here.
                        if (originalLot == null)
                        {
                            throw new Exception("Lot - Is null");
                        }

                        // A lot that already has an Id is left attached.
                        // SaveDocumentLineAllocationAsync later converts it into LotId. Only lots
                        // without an Id go through the creation steps below.
                        if (originalLot.Id == null) // new Lot
                        {
                            // if LotType != null, at this point LotTypeId may be null or not
                            // and we need to ensure that LotTypeId has a value
                            if (originalLot.LotType != null)
                            {
                                if (originalLot.LotTypeId == null)
                                {
                                    originalLot.LotTypeId = originalLot.LotType.Id;
                                }
                            }
                            // we don't use lot.LotType anymore
                            originalLot.LotType = null;

                            // As with lot type, each embedded reference on the new lot supplies
                            // its id only when the id is still empty. The object is then cleared
                            // so the lot is inserted with keys alone.
                            if (originalLot.Series != null)
                            {
                                if (originalLot.SeriesId == null)
                                {
                                    originalLot.SeriesId = originalLot.Series.Id;
                                }
                            }
                            originalLot.Series = null;

                            if (originalLot.Product != null)
                            {
                                if (originalLot.ProductId == null)
                                {
                                    originalLot.ProductId = originalLot.Product.Id;
                                }
                            }
                            originalLot.Product = null;

                            if (originalLot.EggProductionSystem != null)
                            {
                                if (originalLot.EggProductionSystemId == null)
                                {
                                    originalLot.EggProductionSystemId = originalLot.EggProductionSystem.Id;
                                }
                            }
                            originalLot.EggProductionSystem = null;

                            // don't accept lots without code
                            if (string.IsNullOrWhiteSpace(originalLot.Code))
                            {
                                throw new Exception("Lot - Code is empty");
                            }

                            if (originalLot.LotTypeId == null)
                            {
                                throw new Exception("Lot - LotType is null");
                            }

                            if (originalLot.SeriesId == null)
                            {
                                throw new Exception("Lot - Series is null");
                            }

                            if (originalLot.ProductId == null)
                            {
                                throw new Exception("Lot - Product is null");
                            }

                            // Lots are matched by product and code together, so the same code can
                            // exist once for each product.
                            var lots = await _lotRepository.GetAllAsync(new LotFilter()
                                {ProductId = originalLot.ProductId, Code = originalLot.Code});

                            // Exactly one match counts as an existing lot, and the allocation is
                            // pointed at it without inserting anything. Zero matches, or more than
                            // one, fall through to the insert branch.
                            if (lots.Count == 1) // lot found, do not save the new lot but link the existing one to the documentLineAllocation
                            {
                                documentLineAllocation.Lot = null;
                                documentLineAllocation.LotId = lots[0].Id;
                            }
                            else // lot not found, save the new lot
                            {
                                // First throws when no loaded lot type matches LotTypeId, so an
                                // unknown id fails here before the switch runs.
                                var lotType = lotTypes.First(lt => lt.Id == originalLot.LotTypeId);
                                var series = allSeries.First(s => s.Id == originalLot.SeriesId);
                                // All three recognised lot type codes insert the lot and then link
                                // it by id the same way. Any other code throws, so a new lot type
                                // must be added here before documents can use it.
                                switch (lotType.Code)
                                {
                                    case "hatchery":
                                        originalLot = await _lotRepository.AddAsync(originalLot);
                                        documentLineAllocation.LotId = originalLot.Id;
                                        documentLineAllocation.Lot = null;
                                        break;

                                    case "purchased":
                                        originalLot = await _lotRepository.AddAsync(originalLot);
                                        documentLineAllocation.LotId = originalLot.Id;
                                        documentLineAllocation.Lot = null;
                                        break;

                                    case "production":
                                        originalLot = await _lotRepository.AddAsync(originalLot);
                                        documentLineAllocation.LotId = originalLot.Id;
                                        documentLineAllocation.Lot = null;
                                        break;

                                    default:
                                        throw new Exception("Lot type unknown");
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Inserts every handling unit that allocations reference but that has no Id yet, then rewrites
    /// those allocations to point at the stored unit by id. New units take the document's date and
    /// series. When the document has a destination location, they also receive a location code, a
    /// counter and a label.
    /// </summary>
    private async Task AutoGenerateHandlingUnits(Document document)
    {
        var allSeries = await _seriesRepository.GetAllAsync();
        // First throws when the document's series is not among the loaded series, and likewise for
        // the destination location below.
        var documentSeries = allSeries.First(s => s.Id == document.SeriesId);

        var locations = await _locationRepository.GetAllAsync();
        Location? destinationLocation = null;
        if (document.DestinationLocationId.HasValue)
        {
            destinationLocation = locations.First(l => l.Id == document.DestinationLocationId);
        }

        // every Line can have multiple Allocations so we use SelectMany to have a flattened list of all Allocations
        var documentLineAllocationsEnumerable = document.DocumentLines
            .SelectMany(dl => dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>() {});
        var packagingMaterialAllocations = document.PackagingMaterialAllocations ?? new List<PackagingMaterialAllocation>() {};

        // A destination handling unit with a null Id marks a unit created on the client that has
        // not been stored yet.
        var packagingMaterialAllocationsWithTemporaryHandlingUnit = packagingMaterialAllocations
            .Where(pma => pma.DestinationHandlingUnit != null && pma.DestinationHandlingUnit.Id == null).ToList();
        var documentLineAllocationsWithTemporaryHandlingUnit = documentLineAllocationsEnumerable
            .Where(dla => dla.DestinationHandlingUnit != null && dla.DestinationHandlingUnit.Id == null).ToList();
        // Line allocations and packaging-material allocations are merged, and Distinct removes
        // repeated entries. A unit object shared by several allocations is then inserted once, and
        // the Id written back onto it is visible through every allocation that holds it.
        var handlingUnitsToCreate = documentLineAllocationsWithTemporaryHandlingUnit
            .Select(dla => dla.DestinationHandlingUnit!)
            .Concat(packagingMaterialAllocationsWithTemporaryHandlingUnit.Select(pma => pma.DestinationHandlingUnit!))
            .Distinct()
            .ToList();
        foreach (var handlingUnitToCreate in handlingUnitsToCreate)
        {
            handlingUnitToCreate.Date = document.Date;
            handlingUnitToCreate.SeriesId = documentSeries.Id;
            handlingUnitToCreate.SeriesCode = documentSeries.Code;
            handlingUnitToCreate.Series = null;
            // Without a destination location, a new handling unit is stored without LocationCode,
            // Counter or LabelCode.
            if (destinationLocation != null)
            {
                handlingUnitToCreate.LocationCode = destinationLocation.Code;
                // The counter continues from the last one the repository reports for this series,
                // location and document date. For example, a last counter of 6 gives this unit
                // counter 7.
                var lastCounter =
                    await _handlingUnitRepository.GetLastCounterAsync(documentSeries, destinationLocation, document.Date);
                var newCounter = lastCounter + 1;
                handlingUnitToCreate.Counter = newCounter;
                // The label joins series code, location code, the date as six yyMMdd digits and
                // the counter padded to four digits. A counter of 7 ends the label in "0007".
                handlingUnitToCreate.LabelCode =
                    handlingUnitToCreate.SeriesCode +
                    handlingUnitToCreate.LocationCode +
                    handlingUnitToCreate.Date.ToString("yyMMdd") +
                    newCounter.ToString("D4");
            }
            var createdHandlingUnit = await _handlingUnitRepository.AddAsync(handlingUnitToCreate);
            // The Id is written onto the same object the allocations still reference, which is
            // what the id assignment loops below read.
            handlingUnitToCreate.Id = createdHandlingUnit.Id;
        }
        // Only allocations that pointed at a temporary unit are rewritten here. The navigation is
        // then cleared so the later allocation save does not try to insert the unit a second time.
        foreach (var documentLineAllocation in documentLineAllocationsWithTemporaryHandlingUnit)
        {
            documentLineAllocation.DestinationHandlingUnitId = documentLineAllocation.DestinationHandlingUnit!.Id!.Value;
            documentLineAllocation.DestinationHandlingUnit = null;
        }
        foreach (var packagingMaterialAllocation in packagingMaterialAllocationsWithTemporaryHandlingUnit)
        {
            packagingMaterialAllocation.DestinationHandlingUnitId = packagingMaterialAllocation.DestinationHandlingUnit!.Id!.Value;
            packagingMaterialAllocation.DestinationHandlingUnit = null;
        }
    }

    private async Task SyncDocumentLines(Document document, List<DocumentLine> documentLines)
    {
        // Reconciles the lines stored for the document with the list passed in. Incoming lines
        // without an Id are inserted, lines with an Id are saved as updates, and stored lines
        // whose Id is absent from the list are deleted. For example, stored A, B, C and incoming B
        // plus one new line delete A and C, insert the new line and update B.
        var documentLinesInDatabase = await _documentLineRepository.GetByDocumentIdAsync(document.Id!.Value);

        // add documentlines which are new
        var documentLinesToAdd = documentLines.Where(po => !po.Id.HasValue).ToList();

        // update documentlines which already exist
        var documentLinesToUpdate = documentLines.Where(po => po.Id.HasValue).ToList();

        // delete documentlines which were removed
        var documentLinesToDelete = documentLinesInDatabase
            .ExceptBy(documentLinesToUpdate.Select(po => po.Id), po => po.Id)
            .ToList();

        // delete documentlines removed
        foreach (var documentLine in documentLinesToDelete)
        {
            // Deletions run first, then inserts, then updates. An empty incoming list deletes
            // every stored line of the document.
            await _documentLineRepository.DeleteAsync(documentLine);
        }
        // add new documentlines
        foreach (var documentLine in documentLinesToAdd)
        {
            // DocumentId is set from the saved document, so lines of a newly created document
            // receive the Id that AddAsync just produced.
            documentLine.DocumentId = document.Id;
            await SaveDocumentLineAsync(documentLine);
        }
        // update existing documentlines
        foreach (var documentLine in documentLinesToUpdate)
        {
            documentLine.DocumentId = document.Id;
            await SaveDocumentLineAsync(documentLine);
        }
    }

    /// <summary>
    /// Saves one line and then its allocations. The allocations are detached before the line is
    /// written, so the line is stored alone. They are then reconciled separately with
    /// SyncDocumentLineAllocations, using the Id of the saved line.
    /// </summary>
    private async Task<DocumentLine> SaveDocumentLineAsync(DocumentLine documentLine)
    {
        // Unlike FillRedundantFields, an embedded product or unit here always overwrites the
        // existing id.
        if (documentLine.Product != null)
        {
            documentLine.ProductId = documentLine.Product.Id;
            documentLine.Product = null;
        }

        if (documentLine.UOM != null)
        {
            documentLine.UOMId = documentLine.UOM.Id;
            documentLine.UOM = null;
        }

        if (documentLine.OriginDocumentLine != null)
        {
            documentLine.OriginDocumentLineId = documentLine.OriginDocumentLine.Id;
        }
        // OriginDocumentLine is cleared whether or not it was set, so a linked source line is kept
        // only as OriginDocumentLineId.
        documentLine.OriginDocumentLine = null;

        if (documentLine.Document != null)
        {
            if (documentLine.DocumentId == null)
            {
                documentLine.DocumentId = documentLine.Document.Id;
            }
        }
        documentLine.Document = null;

        // A null allocation collection becomes an empty list. That still runs the reconciliation,
        // which then deletes every stored allocation of this line.
        var documentLineAllocations = documentLine.DocumentLineAllocations ?? new List<DocumentLineAllocation>();
        documentLine.DocumentLineAllocations = null;

        // A line without an Id is inserted; one with an Id goes through AddOrUpdateAsync. In both
        // cases the returned entity replaces the local variable, so its Id is what the allocation
        // sync uses.
        if (documentLine.Id == null)
        {
            documentLine = await _documentLineRepository.AddAsync(documentLine);
        }
        else
        {
            documentLine = await _documentLineRepository.AddOrUpdateAsync(documentLine);
        }

        // add/update documentLineAllocations
        await SyncDocumentLineAllocations(documentLine, documentLineAllocations);

        return documentLine;
    }

    /// <summary>
    /// Same reconcile pattern as SyncDocumentLines, applied to the document's packaging-material
    /// allocations: delete the stored ones missing from the list, insert those without an Id, then
    /// save those with an Id.
    /// </summary>
    private async Task SyncPackagingMaterialAllocations(Document document, List<PackagingMaterialAllocation> packagingMaterialAllocations)
    {
        var allocationsInDatabase = await _packagingMaterialAllocationRepository.GetByDocumentIdAsync(document.Id!.Value);

        // add items which are new
        var itemsToAdd = packagingMaterialAllocations.Where(po => !po.Id.HasValue).ToList();

        // update items which already exist
        var itemsToUpdate = packagingMaterialAllocations.Where(po => po.Id.HasValue).ToList();

        // delete items which were removed
        var itemsToDelete = allocationsInDatabase
            .ExceptBy(itemsToUpdate.Select(b => b.Id), b => b.Id)
            .ToList();

        // delete items removed
        foreach (var item in itemsToDelete)
        {
            await _packagingMaterialAllocationRepository.DeleteAsync(item);
        }
        // add new items
        foreach (var item in itemsToAdd)
        {
            item.DocumentId = document.Id;
            await SavePackagingMaterialAllocationAsync(item);
        }
        // update existing items
        foreach (var item in itemsToUpdate)
        {
            item.DocumentId = document.Id;
            await SavePackagingMaterialAllocationAsync(item);
        }
    }

    /// <summary>
    /// Turns each embedded reference into its foreign-key id and clears it, refreshes the unit
    /// data, then inserts or updates the row. UOMId must have a value by the time the unit lookup
    /// runs.
    /// </summary>
    private async Task<PackagingMaterialAllocation> SavePackagingMaterialAllocationAsync(PackagingMaterialAllocation packagingMaterialAllocation)
    {
        // The document is always detached. DocumentId has already been set by the caller.
        packagingMaterialAllocation.Document = null;

        if (packagingMaterialAllocation.OriginLocation != null)
        {
            packagingMaterialAllocation.OriginLocationId = packagingMaterialAllocation.OriginLocation.Id;
            packagingMaterialAllocation.OriginLocation = null;
        }

        if (packagingMaterialAllocation.DestinationLocation != null)
        {
            packagingMaterialAllocation.DestinationLocationId = packagingMaterialAllocation.DestinationLocation.Id;
            packagingMaterialAllocation.DestinationLocation = null;
        }

        if (packagingMaterialAllocation.DestinationHandlingUnit != null)
        {
            packagingMaterialAllocation.DestinationHandlingUnitId = packagingMaterialAllocation.DestinationHandlingUnit.Id;
            packagingMaterialAllocation.DestinationHandlingUnit = null;
        }

        if (packagingMaterialAllocation.Lot != null)
        {
            packagingMaterialAllocation.LotId = packagingMaterialAllocation.Lot.Id;
            packagingMaterialAllocation.Lot = null;
        }

        if (packagingMaterialAllocation.OriginHandlingUnit != null)
        {
            packagingMaterialAllocation.OriginHandlingUnitId = packagingMaterialAllocation.OriginHandlingUnit.Id;
            packagingMaterialAllocation.OriginHandlingUnit = null;
        }

        if (packagingMaterialAllocation.DestinationHandlingUnit != null)
        {
            packagingMaterialAllocation.DestinationHandlingUnitId = packagingMaterialAllocation.DestinationHandlingUnit.Id;
            packagingMaterialAllocation.DestinationHandlingUnit = null;
        }

        if (packagingMaterialAllocation.UOM != null)
        {
            packagingMaterialAllocation.UOMId = packagingMaterialAllocation.UOM.Id;
            packagingMaterialAllocation.UOM = null;
        }

        if (packagingMaterialAllocation.Product != null)
        {
            packagingMaterialAllocation.ProductId = packagingMaterialAllocation.Product.Id;
            packagingMaterialAllocation.Product = null;
        }

        // get factor
        var packagingMaterialAllocationUOM = await _uomRepository.FindByIdAsync(packagingMaterialAllocation.UOMId!.Value);
        // Packaging-material allocations get their unit name, abbreviation, factor and base
        // quantity here, at save time, because FillRedundantFields does not visit them.
        if (packagingMaterialAllocationUOM == null)
        {
            throw new Exception("Unidade não encontrada (SavePackagingMaterialAllocationAsync)");
        }
        packagingMaterialAllocation.UOMName = packagingMaterialAllocationUOM.Name;
        packagingMaterialAllocation.UOMAbbreviation = packagingMaterialAllocationUOM.Abbreviation;
        packagingMaterialAllocation.UOMFactor = packagingMaterialAllocationUOM.Factor;
        // For example, a Quantity of 4 in a unit with Factor 25 stores a BaseQuantity of 100.
        packagingMaterialAllocation.BaseQuantity = packagingMaterialAllocation.Quantity * packagingMaterialAllocationUOM.Factor;

        // The returned entity replaces the parameter, so the caller receives whatever the
        // repository produced, including a newly assigned Id.
        if (packagingMaterialAllocation.Id == null)
        {
            packagingMaterialAllocation = await _packagingMaterialAllocationRepository.AddAsync(packagingMaterialAllocation);
        }
        else
        {
            packagingMaterialAllocation = await _packagingMaterialAllocationRepository.AddOrUpdateAsync(packagingMaterialAllocation);
        }

        return packagingMaterialAllocation;
    }

    /// <summary>
    /// Reconciles the allocations stored for one line with the given list, in the same order of
    /// steps as the other sync methods: delete, then add, then update.
    /// </summary>
    private async Task SyncDocumentLineAllocations(DocumentLine documentLine, List<DocumentLineAllocation> documentLineAllocations)
    {
        var allocationsInDatabase = await _documentLineAllocationRepository.GetByDocumentLineIdAsync(documentLine.Id!.Value);

        // add items which are new
        var itemsToAdd = documentLineAllocations.Where(po => !po.Id.HasValue).ToList();

        // update items which already exist
        var itemsToUpdate = documentLineAllocations.Where(po => po.Id.HasValue).ToList();

        // delete items which were removed
        var itemsToDelete = allocationsInDatabase
            .ExceptBy(itemsToUpdate.Select(b => b.Id), b => b.Id)
            .ToList();

        // delete items removed
        foreach (var item in itemsToDelete)
        {
            await _documentLineAllocationRepository.DeleteAsync(item);
        }
        // add new items
        foreach (var item in itemsToAdd)
        {
            item.DocumentLineId = documentLine.Id;
            // Each allocation also records the document directly, copied from the line. The line
            // must already have DocumentId set, and both save paths set it before calling this
            // method.
            item.DocumentId = documentLine.DocumentId!.Value;
            await SaveDocumentLineAllocationAsync(item);
        }
        // update existing items
        foreach (var item in itemsToUpdate)
        {
            item.DocumentLineId = documentLine.Id;
            item.DocumentId = documentLine.DocumentId!.Value;
            await SaveDocumentLineAllocationAsync(item);
        }
    }

    /// <summary>
    /// Detaches the document and line, converts every embedded reference into its id, and stores
    /// the allocation. Unit values and base quantity are not recomputed here; they come from
    /// FillRedundantFields on the SaveDocumentAsync path.
    /// </summary>
    private async Task<DocumentLineAllocation> SaveDocumentLineAllocationAsync(DocumentLineAllocation documentLineAllocation)
    {
        // Both parent navigations are cleared unconditionally, so the parent ids must already be
        // set before this runs.
        documentLineAllocation.Document = null;
        documentLineAllocation.DocumentLine = null;

        if (documentLineAllocation.OriginLocation != null)
        {
            documentLineAllocation.OriginLocationId = documentLineAllocation.OriginLocation.Id;
            documentLineAllocation.OriginLocation = null;
        }

        if (documentLineAllocation.DestinationLocation != null)
        {
            documentLineAllocation.DestinationLocationId = documentLineAllocation.DestinationLocation.Id;
            documentLineAllocation.DestinationLocation = null;
        }

        if (documentLineAllocation.DestinationHandlingUnit != null)
        {
            documentLineAllocation.DestinationHandlingUnitId = documentLineAllocation.DestinationHandlingUnit.Id;
            documentLineAllocation.DestinationHandlingUnit = null;
        }

        if (documentLineAllocation.Lot != null)
        {
            documentLineAllocation.LotId = documentLineAllocation.Lot.Id;
            documentLineAllocation.Lot = null;
        }

        if (documentLineAllocation.OriginHandlingUnit != null)
        {
            documentLineAllocation.OriginHandlingUnitId = documentLineAllocation.OriginHandlingUnit.Id;
            documentLineAllocation.OriginHandlingUnit = null;
        }

        if (documentLineAllocation.DestinationHandlingUnit != null)
        {
            documentLineAllocation.DestinationHandlingUnitId = documentLineAllocation.DestinationHandlingUnit.Id;
            documentLineAllocation.DestinationHandlingUnit = null;
        }

        if (documentLineAllocation.UOM != null)
        {
            documentLineAllocation.UOMId = documentLineAllocation.UOM.Id;
            documentLineAllocation.UOM = null;
        }

        if (documentLineAllocation.Product != null)
        {
            documentLineAllocation.ProductId = documentLineAllocation.Product.Id;
            documentLineAllocation.Product = null;
        }

        // An allocation without an Id is inserted; otherwise AddOrUpdateAsync is used, and the
        // returned entity is what the method hands back.
        if (documentLineAllocation.Id == null)
        {
            documentLineAllocation = await _documentLineAllocationRepository.AddAsync(documentLineAllocation);
        }
        else
        {
            documentLineAllocation = await _documentLineAllocationRepository.AddOrUpdateAsync(documentLineAllocation);
        }

        return documentLineAllocation;
    }

    /// <summary>
    /// Runs the validator first. For a new document it then requires the date not to fall before
    /// the date of the last stored document with the same type and series. Edits skip that date
    /// check.
    /// </summary>
    private async Task AssertDocumentIsValid(Document document)
    {
        var docValidationResult = _documentValidator.Validate(document);
        if (!docValidationResult.IsValid)
        {
            throw new Exception("Documento inválido: " + docValidationResult.Reason);
        }

        // this validation allows updates but not inserts in the database if the document's (date) field
        // is not compatible with the documents already in the database
        if (!document.Id.HasValue)
        {
            // The type and series ids are read from the navigation objects, not from the id
            // fields. This works only because SaveDocumentAsync calls this method before it clears
            // those navigations.
            var lastDocument = await _documentRepository.GetLastAsync(document.DocumentType!.Id!.Value, document.Series!.Id!.Value);
            if (lastDocument == null)
            {
                return; // validation was successful, document creation is allowed
            }
            // Only a strictly earlier date is rejected. A new document dated the same as the last
            // one passes.
            if (lastDocument.Date>document.Date)
            {
                throw new Exception("Data do documento não pode ser anterior ao último documento do mesmo tipo e série.");
            }
        }
    }

    /// <summary>
    /// Writes the document row and then its children. Lines and packaging-material allocations are
    /// detached first so the base AddAsync or UpdateAsync writes only the document. They are then
    /// reconciled against the saved document's Id.
    /// </summary>
    private async Task<Document> _SaveDocumentAsync(Document document)
    {
        // A null collection becomes an empty list, which makes the sync steps below delete every
        // stored child of the document.
        var documentLines = document.DocumentLines?.ToList() ?? [];
        document.DocumentLines = null;

        var packagingMaterialAllocations = document.PackagingMaterialAllocations?.ToList() ?? [];
        document.PackagingMaterialAllocations = null;

        // The document returned by AddAsync carries the new Id that SyncDocumentLines and
        // SyncPackagingMaterialAllocations read.
        if (document.Id == null)
        {
            document = await AddAsync(document);
        }
        else
        {
            document = await UpdateAsync(document);
        }

        // add/update documentLines
        await SyncDocumentLines(document, documentLines);

        // add/update packagingMaterialAllocations
        await SyncPackagingMaterialAllocations(document, packagingMaterialAllocations);

        return document;
    }

    /// <summary>
    /// Full save entry point. Validation runs first, outside the transaction, while the navigation
    /// objects are still attached. Each top-level reference then supplies its id only if the id is
    /// empty, and the navigation is cleared. All writes happen in one transaction, and the created
    /// or updated event is raised only after commit.
    /// </summary>
    public async Task<Document> SaveDocumentAsync(Document document)
    {
        await AssertDocumentIsValid(document);
        
        // An id that is already set takes precedence over an embedded object with a different Id.
        if (document.DocumentTypeId == null && document.DocumentType != null)
            document.DocumentTypeId = document.DocumentType.Id;
        document.DocumentType = null;

        if (document.DocumentStatusId == null && document.DocumentStatus != null)
            document.DocumentStatusId = document.DocumentStatus.Id;
        document.DocumentStatus = null;

        if (document.SeriesId == null && document.Series != null)
            document.SeriesId = document.Series.Id;
        document.Series = null;
            
        if (document.SupplierId == null && document.Supplier != null)
            document.SupplierId = document.Supplier.Id;
        document.Supplier = null;
            
        if (document.CustomerId == null && document.Customer != null)
            document.CustomerId = document.Customer.Id;
        document.Customer = null;

        if (document.OriginLocationId == null && document.OriginLocation != null)
            document.OriginLocationId = document.OriginLocation.Id;
        document.OriginLocation = null;

        if (document.DestinationLocationId == null && document.DestinationLocation != null)
            document.DestinationLocationId = document.DestinationLocation.Id;
        document.DestinationLocation = null;

        if (document.DriverId == null && document.Driver != null)
            document.DriverId = document.Driver.Id;
        document.Driver = null;

        if (document.VehicleId == null && document.Vehicle != null)
            document.VehicleId = document.Vehicle.Id;
        document.Vehicle = null;

        // The transaction spans lot and handling unit inserts, the document row and every child
        // row, so a failure at any step undoes all of them.
        using var transaction = await _dbContext.Database.BeginTransactionAsync();
        try
        {
            await FillRedundantFields(document);
            // Numbering and barcode run only on creation, so edits keep their original number and
            // barcode. FillBarcode must follow FillNumber because it formats the number just
            // assigned.
            if (!document.Id.HasValue)
            {
                await FillNumber(document);
                await FillBarcode(document);
            }
            // Lots and handling units are created before the document is written, because the
            // allocation rows saved later refer to them by id.
            await AutoGenerateLots(document);
            await AutoGenerateHandlingUnits(document);
            // Captured just before the write, because after _SaveDocumentAsync a new document has
            // an Id and would look like an edit.
            var isCreating = !document.Id.HasValue;
            document = await _SaveDocumentAsync(document);
            await transaction.CommitAsync();

            // Events are raised after the commit, so a failure inside Raise propagates to the
            // caller without undoing the saved data.
            if (isCreating)
            {
                await _entityEventStore.Raise(new EntityCreatedEvent<Document>(document));
            }
            else
            {
                await _entityEventStore.Raise(new EntityUpdatedEvent<Document>(document));
            }

            return document;
        }
        catch
        {
            // The rollback is attempted only while the context still has a current transaction,
            // and the original exception is rethrown afterwards.
            if (_dbContext.Database.CurrentTransaction != null)
                await transaction.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Collects the distinct documents that this document's lines were derived from, through
    /// OriginDocumentLineId, and appends the document itself last. For example, lines from source
    /// documents X, X and Y return X, Y and then the document. The includes apply to every document
    /// loaded.
    /// </summary>
    public async Task<List<Document>> GetDocumentWithRelatedList(Guid id, string[]? includes = null)
    {
        var document = await _documentRepository.FindByIdAsync(id, includes);

        var documents = new List<Document>();
        foreach (var documentLine in document.DocumentLines)
		{
            if (documentLine.OriginDocumentLineId != null)
            {
                var relatedDocumentLine = await _documentLineRepository.FindByIdAsync(documentLine.OriginDocumentLineId!.Value);
                
                var relatedDoc = await _documentRepository.FindByIdAsync(relatedDocumentLine.DocumentId!.Value, includes);

                // Duplicates are recognised by document Id, so several lines from the same source
                // document add it only once.
                if (!documents.Any(d => d.Id == relatedDoc.Id))
                {
                	documents.Add(relatedDoc);
                }
            }
		}
		
        documents.Add(document);
        return documents;
    }

    /// <summary>
    /// The result is the repository's maximum number for the type and series plus one. For example,
    /// a maximum of 41 gives 42.
    /// </summary>
    public async Task<int> GetNextNumber(Guid typeId, Guid seriesId)
    {
        var maxNumber = await _documentRepository.GetMaxNumberAsync(typeId, seriesId);
        return (maxNumber + 1);
    }

    /// <summary>
    /// Clamps the requested page into the valid range before querying. The count and the page query
    /// receive the same type, series and search filter, so the page math matches the rows returned.
    /// </summary>
    public async Task<PaginatedResult<Document>> GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string? search = null, string[]? includeProperties = null)
    {
        var totalItemCount = await _documentRepository.GetCountOfTypeAndSeriesAsync(documentTypeId, seriesId, search);
        // For example, 45 items with a page size of 10 give 5 pages. A count of zero gives 0,
        // which is then raised to 1 so an empty result still reports one page.
        var totalPages = (int) Math.Ceiling((double) totalItemCount / pageSize);
        if (totalPages <= 0)
        {
            totalPages = 1;
        }

        // A page number of -1 asks for the last page. Numbers above the total are lowered to the
        // last page, and numbers below 1 are raised to 1; with 5 pages, a request for page 9
        // returns page 5.
        if (pageNumber == -1)
        {
            pageNumber = totalPages;
        }
        pageNumber = Math.Min(pageNumber, totalPages);
        if (pageNumber < 1)
        {
            pageNumber = 1;
        }

        var items = new List<Document>();
        try
        {
            items = await _documentRepository.GetPaginatedOfTypeAndSeriesAsync(documentTypeId, seriesId, pageNumber, pageSize, search, includeProperties);
        }
        catch (Exception ex)
        {
            // The exception is written to the console and then rethrown unchanged, so callers
            // still see the failure.
            Console.WriteLine(ex);
            throw;
        }

        return new PaginatedResult<Document>
        {
            Items = items,
            TotalPages = totalPages,
            CurrentPage = pageNumber,
            PageSize = pageSize,
            TotalItems = totalItemCount
        };
    }

    /// <summary>
    /// These query methods pass their arguments straight to the repository. Filtering, ordering and
    /// includes are defined there.
    /// </summary>
    public async Task<DateTime?> GetLastDateAsync(Guid? documentTypeId, Guid? seriesId)
    {
        return await _documentRepository.GetLastDateAsync(documentTypeId, seriesId);
    }

    public async Task<DateTime?> GetLastUpdatedAtAsync(Guid? seriesId = null, Guid? destinationLocationId = null, bool includeDeleted = false)
    {
        return await _documentRepository.GetLastUpdatedAtAsync(seriesId, destinationLocationId, includeDeleted);
    }

    public async Task<List<Document>> GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, string[]? includes = default, bool includeDeleted = false)
    {
        return await _documentRepository.GetUpdatedSinceAsync(dateTime, seriesId, includes, includeDeleted);
    }

    public async Task<Document?> FindByBarcodeAsync(string barcode, string[]? includes = default)
    {
        return await _documentRepository.FindByBarcodeAsync(barcode, includes);
    }

    public async Task<Document?> FindByRelatedDocumentIdAsync(Guid id, string[]? includes = default)
    {
        return await _documentRepository.FindByRelatedDocumentIdAsync(id, includes);
    }

    public async Task<List<Document>> GetAllOfType(Guid documentTypeId, string[]? includes = default)
    {
        return await _documentRepository.GetAllOfType(documentTypeId, includes);
    }

    public async Task<List<Document>> GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[]? includes = default)
    {
        return await _documentRepository.GetAllOfTypeAndDate(documentTypeId, date, includes);
    }

    public async Task<List<Document>> GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[]? includes = default)
    {
        return await _documentRepository.GetAllOfTypeDateAndDestinationLocation(documentTypeId, date, locationId, includes);
    }

    public async Task<List<Document>> GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[]? includes = default)
    {
        return await _documentRepository.GetAllOfTypeSeriesAndSupplier(documentTypeId, seriesId, supplierId, includes);
    }

    public async Task<List<Document>> GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[]? includes = default)
    {
        return await _documentRepository.GetAllOfTypeSeriesAndCustomer(documentTypeId, seriesId, customerId, includes);
    }

    /// <summary>
    /// The type and series select the documents, and orderCriteria together with currentId let the
    /// repository walk first, last, next and previous through them.
    /// </summary>
    public async Task<Document?> GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = default)
    {
        return await _documentRepository.GetFirstAsync(documentTypeId, seriesId, orderCriteria, includes);
    }

    public async Task<Document?> GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = default)
    {
        return await _documentRepository.GetLastAsync(documentTypeId, seriesId, orderCriteria, includes);
    }

    public async Task<Document?> GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = default)
    {
        return await _documentRepository.GetNextAsync(documentTypeId, seriesId, currentId, orderCriteria, includes);
    }

    public async Task<Document?> GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = default)
    {
        return await _documentRepository.GetPreviousAsync(documentTypeId, seriesId, currentId, orderCriteria, includes);
    }

    /// <summary>
    /// Applies one client document without the enrichment done by SaveDocumentAsync. The document
    /// row is written through the repository's own SyncManyAsync, not the override below, and the
    /// lines and packaging-material allocations are then reconciled. It opens no transaction itself
    /// and relies on SyncManyAsync for one.
    /// </summary>
    public async Task<Document> SyncAsync(Document document)
    {
        // A document without a line collection is rejected. An empty collection is accepted and
        // deletes all stored lines.
        if (document.DocumentLines == null)
        {
            throw new Exception("Documento sem linhas");
        }
        var documentLines = document.DocumentLines.ToList();
        document.DocumentLines = null;

        var packagingMaterialAllocations = document.PackagingMaterialAllocations ?? new List<PackagingMaterialAllocation>();
        document.PackagingMaterialAllocations = null;

        // use UpdatedAt field to validate if the document is already in the database and
        // to check which documentLines and packagingMaterialAllocations are already updated
        var includes = new string[] { "DocumentLines", "DocumentLines.DocumentLineAllocations", "PackagingMaterialAllocations" };
        // The stored document is loaded with its lines, their allocations and its
        // packaging-material allocations.
        var storedDocument = await FindByIdAsync(document.Id!.Value, includes);
        if (storedDocument != null)
        {
            // When the incoming stamp is not newer than the stored one, nothing is written. The
            // incoming object is returned with its line and packaging collections already
            // detached. Otherwise, and also when nothing is stored yet, the document goes to the
            // repository as a one-element list and element 0 is taken as the result.
            if (document.UpdatedAt <= storedDocument?.UpdatedAt)
            {
                // true result may indicate data is already synchronized OR that updates
                // in clients and cloud were made to the same document in the same second
                return document;
            }
            else
            {
                // do synchronization
                document = (await _documentRepository.SyncManyAsync([document]))[0];
            }
        }
        else
        {
            // do synchronization
            document = (await _documentRepository.SyncManyAsync([document]))[0];
        }

        // Child rows are reconciled only when the document row was written, against the Id of the
        // document the repository returned.
        await SyncDocumentLines(document, documentLines);
        await SyncPackagingMaterialAllocations(document, packagingMaterialAllocations);

        return document;
    }

    /// <summary>
    /// Wraps SyncAsync for each document in a single transaction. Documents are processed in list
    /// order, and one failure rolls back every document already synced in the call.
    /// </summary>
    public override async Task<List<Document>> SyncManyAsync(List<Document> documents)
    {
        using var transaction = await _dbContext.Database.BeginTransactionAsync();
        try
        {
            var result = new List<Document>();
            foreach (var document in documents)
            {
                // Each result is either the repository's stored document or, when the incoming
                // copy was not newer, the incoming object itself.
                var syncedDocument = await SyncAsync(document);
                result.Add(syncedDocument);
            }
            await transaction.CommitAsync();
            return result;
        }
        catch
        {
            // The rollback here runs unconditionally before the exception is rethrown.
            await transaction.RollbackAsync();
            throw;
        }
    }
}
