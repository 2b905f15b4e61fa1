/*
 * Exposes the server's data services to SignalR clients through one hub, and almost every method
 * forwards its arguments to an injected service and returns that service's result to the caller.
 * For most entity types, write methods also push a Created, Updated, Deleted or Changed message to
 * every other connected client, so those clients can keep their local copies in step. A static map
 * from terminal id to connection id is filled in OnConnectedAsync and cleared in
 * OnDisconnectedAsync. That map lets the print methods route a request to one particular terminal,
 * and lets clients list which terminals are online. The Release_ methods compare locally stored
 * update packages and, on request, hand the server package to Velopack and stop the host so the
 * update can be installed.
 */
using System.Collections.Concurrent;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Shared.Interfaces;
using Shared.Common;
using Microsoft.EntityFrameworkCore;
using Reporting.Interfaces;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Services;
using Velopack;
using NuGet.Versioning;
using SemanticVersion = NuGet.Versioning.SemanticVersion;
using Shared.DB.Services;

namespace Server.Hubs;
/// <summary>
/// Callers reach this class through IApiHub, and it calls back into clients through IApiHubClient,
/// so every Clients.* call below is a typed proxy call whose method name must exist on that
/// interface. SignalR builds a new hub instance for each invocation, so instance fields keep
/// nothing between calls. Anything that must outlive a single call, such as the terminal connection
/// map, is held in static state.
/// </summary>
public class ApiHub : Hub<IApiHubClient>, IApiHub
{

    // store terminalId and connectionId
    private static ConcurrentDictionary<Guid, string> _terminalConnections = new ConcurrentDictionary<Guid, string>();

    /// <summary>
    /// Only the server update path writes through this logger; the other diagnostics in this hub go
    /// to standard output through Console.
    /// </summary>
    private readonly ILogger<ApiHub> _logger;
    /// <summary>
    /// Used in one place: after an update has been handed to Velopack, it stops the host so the
    /// process can exit and the updater can replace the files.
    /// </summary>
    private readonly IHostApplicationLifetime _hostApplicationLifetime;
    private readonly IActivityStatusService _activityStatusService;
    /// <summary>
    /// Supplies the running version and the updates and permanent directories that the Release_
    /// methods read; the entity methods never use it.
    /// </summary>
    private readonly IAppHelperService _appHelperService;
    private readonly IAuthService _authService;
    private readonly IBOMService _bomService;
    /// <summary>
    /// This dependency and several others are declared as concrete classes instead of interfaces,
    /// so the container must register those classes themselves or the hub cannot be constructed.
    /// </summary>
    private readonly CompanyService _companyService;
    private readonly CountryService _countryService;
    private readonly ICustomerService _customerService;
    private readonly IDocumentService _documentService;
    private readonly IDocumentLineService _documentLineService;
    private readonly IDocumentLineAllocationService _documentLineAllocationService;
    private readonly IDocumentStatusService _documentStatusService;
    private readonly IDocumentTypeService _documentTypeService;
    private readonly IDocumentTypeDocumentStatusMappingService _documentTypeDocumentStatusMappingService;
    private readonly IDriverService _driverService;
    private readonly IEggGraderProductionSystemMappingService _eggGraderProductionSystemMappingService;
    private readonly IEggGraderService _eggGraderService;
    private readonly IEggGraderTypeService _eggGraderTypeService;
    private readonly EggGradeService _eggGradeService;
    private readonly IEggProductionSystemService _eggProductionSystemService;
    private readonly EggSizeService _eggSizeService;
    private readonly IEmployeeService _employeeService;
    private readonly IHandlingUnitService _handlingUnitService;
    private readonly IHandlingUnitTypeService _handlingUnitTypeService;
    private readonly IInventoryService _inventoryService;
    private readonly ILocationService _locationService;
    private readonly ILocationTypeService _locationTypeService;
    private readonly ILotService _lotService;
    private readonly ILotTypeService _lotTypeService;
    private readonly IPackagingMaterialService _packagingMaterialService;
    private readonly IPackSpecService _packSpecService;
    private readonly IPackSpecLevelService _packSpecLevelService;
    private readonly IPackSpecMaterialService _packSpecMaterialService;
    private readonly IPackSpecProductService _packSpecProductService;
    private readonly IProductService _productService;
    private readonly IProductTypeService _productTypeService;
    private readonly IProductEggSizeMappingService _productEggSizeMappingService;
    private readonly IProductHandlingUnitTypeMappingService _productHandlingUnitTypeMappingService;
    private readonly ProductCategoryService _productCategoryService;
    private readonly IProductionStateService _productionStateService;
    private readonly ISeriesService _seriesService;
    private readonly IStockTrackingTypeService _stockTrackingTypeService;
    private readonly ISupplierService _supplierService;
    /// <summary>
    /// Besides the Terminal_ methods, the connection events also use this service to load the
    /// Terminal entity sent with Terminal_Connected and Terminal_Disconnected.
    /// </summary>
    private readonly ITerminalService _terminalService;
    private readonly ITerminalScreenService _terminalScreenService;
    private readonly ITerminalStateService _terminalStateService;
    private readonly ITerminalTemplateService _terminalTemplateService;
    private readonly TerminalTemplateScreenService _terminalTemplateScreenService;
    private readonly ITerminalTypeService _terminalTypeService;
    private readonly ITerminalPrinterService _terminalPrinterService;
    private readonly IUOMService _uomService;
    /// <summary>
    /// The constructor receives the concrete UOMCategoryService and stores it under this interface
    /// type, so the container must be able to supply that concrete class.
    /// </summary>
    private readonly IUOMCategoryService _uomCategoryService;
    private readonly IUserService _userService;
    private readonly IVehicleService _vehicleService;
    /// <summary>
    /// Reads the metadata of the update packages stored locally for each application type; only the
    /// Release_ methods use it.
    /// </summary>
    private readonly VelopackService _velopackService;
    private readonly IReportFileService _reportFileService;




    // Constructor with service injections
    public ApiHub(
        ILogger<ApiHub> logger,
        IHostApplicationLifetime hostApplicationLifetime,
        IActivityStatusService activityStatusService,
        IAppHelperService appHelperService,
        IAuthService authService,
        IBOMService bomService,
        CompanyService companyService,
        CountryService countryService,
        ICustomerService customerService,
        IDocumentService documentService,
        IDocumentLineService documentLineService,
        IDocumentLineAllocationService documentLineAllocationService,
        IDocumentStatusService documentStatusService,
        IDocumentTypeService documentTypeService,
        IDocumentTypeDocumentStatusMappingService documentTypeDocumentStatusMappingService,
        IDriverService driverService,
        IEggGraderProductionSystemMappingService eggGraderProductionSystemMappingService,
        IEggGraderService eggGraderService,
        IEggGraderTypeService eggGraderTypeService,
        EggGradeService eggGradeService,
        IEggProductionSystemService eggProductionSystemService,
        EggSizeService eggSizeService,
        IEmployeeService employeeService,
        IHandlingUnitTypeService handlingUnitTypeService,
        IHandlingUnitService handlingUnitService,
        IInventoryService inventoryService,
        ILocationService locationService,
        ILocationTypeService locationTypeService,
        ILotService lotService,
        ILotTypeService lotTypeService,
        IPackagingMaterialService packagingMaterialService,
        IPackSpecLevelService packSpecLevelService,
        IPackSpecMaterialService packSpecMaterialService,
        IPackSpecProductService packSpecProductService,
        IPackSpecService packSpecService,
        ProductCategoryService productCategoryService,
        IProductHandlingUnitTypeMappingService productHandlingUnitTypeMappingService,
        IProductTypeService productTypeService,
        IProductionStateService productionStateService,
        IProductEggSizeMappingService productEggSizeMappingService,
        IProductService productService,
        ISeriesService seriesService,
        IStockTrackingTypeService stockTrackingTypeService,
        ISupplierService supplierService,
        ITerminalService terminalService,
        ITerminalTypeService terminalTypeService,
        ITerminalScreenService terminalScreenService,
        ITerminalStateService terminalStateService,
        ITerminalTemplateService terminalTemplateService,
        TerminalTemplateScreenService terminalTemplateScreenService,
        ITerminalPrinterService terminalPrinterService,
        IUOMService uomService,
        UOMCategoryService uomCategoryService,
        IUserService userService,
        IVehicleService vehicleService,
        VelopackService velopackService,
        IReportFileService reportFileService)
    {
        // Each dependency is stored exactly as given, with no null checks. Because the hub is
        // activated per invocation, the container resolves all of them for every call, even though
        // a single call uses only one or two.
        _logger = logger;
        _hostApplicationLifetime = hostApplicationLifetime;
        _activityStatusService = activityStatusService;
        _appHelperService = appHelperService;
        _authService = authService;
        _bomService = bomService;
        _companyService = companyService;
        _countryService = countryService;
        _customerService = customerService;
        _documentService = documentService;
        _documentLineService = documentLineService;
        _documentLineAllocationService = documentLineAllocationService;
        _documentStatusService = documentStatusService;
        _documentTypeService = documentTypeService;
        _documentTypeDocumentStatusMappingService = documentTypeDocumentStatusMappingService;
        _driverService = driverService;
        _eggGraderProductionSystemMappingService = eggGraderProductionSystemMappingService;
        _eggGraderService = eggGraderService;
        _eggGraderTypeService = eggGraderTypeService;
        _eggGradeService = eggGradeService;
        _eggProductionSystemService = eggProductionSystemService;
        _eggSizeService = eggSizeService;
        _employeeService = employeeService;
        _handlingUnitService = handlingUnitService;
        _handlingUnitTypeService = handlingUnitTypeService;
        _inventoryService = inventoryService;
        _productHandlingUnitTypeMappingService = productHandlingUnitTypeMappingService;
        _locationService = locationService;
        _locationTypeService = locationTypeService;
        _lotService = lotService;
        _lotTypeService = lotTypeService;
        _packagingMaterialService = packagingMaterialService;
        _packSpecLevelService = packSpecLevelService;
        _packSpecMaterialService = packSpecMaterialService;
        _packSpecProductService = packSpecProductService;
        _packSpecService = packSpecService;
        _productTypeService = productTypeService;
        _productCategoryService = productCategoryService;
        _productEggSizeMappingService = productEggSizeMappingService;
        _productService = productService;
        _productionStateService = productionStateService;
        _seriesService = seriesService;
        _stockTrackingTypeService = stockTrackingTypeService;
        _supplierService = supplierService;
        _terminalService = terminalService;
        _terminalScreenService = terminalScreenService;
        _terminalStateService = terminalStateService;
        _terminalTemplateService = terminalTemplateService;
        _terminalTemplateScreenService = terminalTemplateScreenService;
        _terminalTypeService = terminalTypeService;
        _terminalPrinterService = terminalPrinterService;
        _uomService = uomService;
        _uomCategoryService = uomCategoryService;
        _userService = userService;
        _vehicleService = vehicleService;
        _velopackService = velopackService;
        _reportFileService = reportFileService;
    }

    /// <summary>
    /// Registers a connection as a terminal when the client put a TerminalId in its query string.
    /// Other connections, and connections with no HTTP context, stay connected but are never
    /// tracked. As a result they are not counted as online terminals and cannot receive print
    /// requests.
    /// </summary>
    public override async Task OnConnectedAsync()
    {
        await base.OnConnectedAsync();

        // GetHttpContext returns null when the connection has no underlying HTTP context; such a
        // connection leaves this handler untracked.
        var httpContext = Context.GetHttpContext();
        if (httpContext == null)
        {
            return;
        }

        // ASP.NET Core matches query keys without regard to case. A missing key yields an empty
        // value, which the whitespace check below rejects.
        var terminalId = httpContext.Request.Query["TerminalId"].ToString();

        if (string.IsNullOrWhiteSpace(terminalId))
        {
            return;
        }

        // The Guid constructor throws if the value is not a GUID in a format it accepts. That ends
        // this handler before the connection is recorded or announced to anyone.
        var terminalIdAsGuid = new Guid(terminalId);

        // A terminal id maps to at most one connection, and a reconnect overwrites the entry with
        // the newest connection id. Example: terminal T connects on c1, then again on c2, so the
        // map holds T→c2. When c1 later closes, OnDisconnectedAsync finds no entry pointing at c1
        // and leaves T registered under c2.
        _terminalConnections[terminalIdAsGuid] = Context.ConnectionId;


        // check if key already exists and add or update if so 
        _terminalConnections.AddOrUpdate(terminalIdAsGuid, Context.ConnectionId, (key, oldValue) => Context.ConnectionId);


        // The announcement needs the stored Terminal row. An id with no matching row stays in the
        // map, is still listed by Hub_GetConnectedTerminalIdsAsync and can still receive prints,
        // but other clients are told nothing.
        var terminal = await _terminalService.FindByIdAsync(terminalIdAsGuid);
        if (terminal != null)
        {
            // Others leaves out the connecting client itself. The returned task is not awaited, so
            // the handler finishes without waiting for delivery.
            Clients.Others.Terminal_Connected(terminal);
        }
    }

    /// <summary>
    /// Drops every map entry that still points at the closing connection, then tells the remaining
    /// clients about each terminal that went offline. Entries already replaced by a newer
    /// connection for the same terminal no longer match and are kept.
    /// </summary>
    public override async Task OnDisconnectedAsync(Exception exception)
    {
        await base.OnDisconnectedAsync(exception);



        // The map is keyed by terminal, not by connection, so finding this connection's entries
        // takes a scan over the values. Matching keys are gathered first and removed in a second
        // pass.
        var disconnectedTerminalIds = new List<Guid>();
        foreach (var connection in _terminalConnections)
        {
            if (connection.Value == Context.ConnectionId)
            {
                disconnectedTerminalIds.Add(connection.Key);
            }
        }

        foreach (var terminalId in disconnectedTerminalIds)
        {
            // TryRemove returns false, without error, when the key has already gone, for example
            // because another disconnect removed it.
            _terminalConnections.TryRemove(terminalId, out _);

            // Terminals are looked up one at a time, each lookup awaited in turn. A terminal with
            // no database row is still removed from the map, but no message goes out for it.
            var terminal = await _terminalService.FindByIdAsync(terminalId);
            
            if (terminal != null)
            {
                Clients.Others.Terminal_Disconnected(terminal);
            }
        }

    }

    /// <summary>
    /// Returns the runtime version reported by the helper service. Task.FromResult only wraps that
    /// synchronous value to fit the async method signature.
    /// </summary>
    public async Task<SemanticVersion> Release_GetServerVersionAsync()
    {
        return await Task.FromResult(_appHelperService.RuntimeVersion);
    }

    /// <summary>
    /// Reports a server update as available only when every ApplicationType value has a locally
    /// stored package and all those packages carry the same version. In every other case it returns
    /// null.
    /// </summary>
    public async Task<SemanticVersion> Release_CheckForServerUpdatesAsync()
    {
        Console.WriteLine("Release_CheckForServerUpdatesAsync");

        Velopack.SemanticVersion version = null;
        // Example: if every application type has an asset at 2.3.1, the loop ends holding 2.3.1.
        // If one asset is missing, or one is at 2.3.2, the method returns null as soon as it meets
        // that asset and checks no further.
        foreach (Shared.Common.Enums.ApplicationType application in Enum.GetValues(typeof(Shared.Common.Enums.ApplicationType)))
        {
            VelopackAsset asset = await _velopackService.GetLocalUpdateInfo(application);
            if (asset == null)
            {
                return null;
            }
            else if (version == null)
            {
                version = asset.Version; // first
            }
            else if (version != asset.Version)
            {
                return null;
            }

        }

        // The Velopack version is rebuilt as a NuGet SemanticVersion from major, minor and patch
        // only. Any prerelease label or metadata on the packages is therefore dropped, so
        // 2.3.1-beta comes back as 2.3.1.
        return new SemanticVersion(version.Major, version.Minor, version.Patch);
    }

    /// <summary>
    /// Installs the stored server package only if its version matches the one the caller asked for.
    /// It returns true once the update is scheduled, before anything is installed, and false when
    /// the package is missing or its version differs.
    /// </summary>
    public async Task<bool> Release_ApplyServerUpdateAsync(SemanticVersion version)
    {
        // Only the Server package is checked here. The availability check above instead requires
        // every application type to agree on one version.
        VelopackAsset asset = await _velopackService.GetLocalUpdateInfo(Shared.Common.Enums.ApplicationType.Server);
        if (asset == null)
        {
            _logger.LogInformation($"ApplyServerUpdateAsync ({version}) - asset is null");
            return false;
        }
        else if (asset.Version.ToNormalizedString() != version.ToNormalizedString())
        {
            // Versions are compared as normalized strings, so a request for 2.3.1 does not match a
            // stored 2.3.1-beta or a stored 2.3.2. In that case the caller gets false and the
            // stored version is logged.
            _logger.LogInformation($"ApplyServerUpdateAsync ({version}) - version mismatch: {asset.Version}");
            return false;
        }

        string localPath = System.IO.Path.Join(_appHelperService.UpdatesDirectory, Shared.Common.Enums.ApplicationType.Server.ToString(), asset.FileName);
        string packagesPath = System.IO.Path.Join(_appHelperService.PermanentDirectory, "packages", asset.FileName);
        // The copy overwrites any file of the same name at the target. If the source file is
        // missing, File.Copy throws and the method ends without scheduling an update.
        File.Copy(localPath, packagesPath, true); // copy nupkg file

        // Path.GetFullPath resolves the asset's bare file name against the process's current
        // directory, and the UpdateManager is created from that resulting path.
        var mgr = new UpdateManager(Path.GetFullPath(asset.FileName));

        // The apply-and-stop sequence runs on a background task that is not awaited. This lets the
        // method return true to the caller before the process begins shutting down.
        _ = Task.Run(async () =>
        {
            await Task.Delay(500); // wait for response to send
            // Hands the asset to Velopack's updater, which waits for this process to exit before
            // applying the update; the two true arguments are passed unchanged.
            mgr.WaitExitThenApplyUpdates(asset, true, true);
            // Stopping the host is what lets the process exit, and the updater is waiting for that
            // exit before it applies the package.
            _hostApplicationLifetime.StopApplication();
        });

        return true;
    }



    /// <summary>
    /// Returns a snapshot of the terminal ids currently in the connection map. It can include ids
    /// that have no Terminal row, and it may already be out of date by the time the caller reads
    /// it.
    /// </summary>
    public async Task<List<Guid>> Hub_GetConnectedTerminalIdsAsync()
    {
        return await Task.FromResult(_terminalConnections.Keys.ToList());
    }











    /// <summary>
    /// Passes the credentials to the auth service and returns its result unchanged; a null from the
    /// service reaches the caller as null.
    /// </summary>
    public async Task<(User, string)?> Auth_Login(string username, string password)
    {
        return await _authService.Login(username, password);
    }

    /// <summary>
    /// Has the same shape as Auth_Login but is keyed by a PIN code alone. The second tuple item is
    /// named secret here and its content comes from the auth service.
    /// </summary>
    public async Task<(User user, string secret)?> Auth_LoginWithPinCode(string pinCode)
    {
        return await _authService.LoginWithPinCode(pinCode);
    }

    /// <summary>
    /// Like most read methods in this hub, it passes includes and includeDeleted straight to the
    /// service and returns the service's list. Nothing is cached or filtered here, and exceptions
    /// from the service are not caught, so SignalR fails the caller's invocation.
    /// </summary>
    public async Task<List<ActivityStatus>> ActivityStatus_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _activityStatusService.GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// The company is read without an id, so the service alone decides which record comes back;
    /// null passes through unchanged.
    /// </summary>
    public async Task<Company?> Company_GetAsync()
    {
        return await _companyService.GetAsync();
    }

    /// <summary>
    /// The caller receives what the service saved, while other clients receive the object the
    /// caller sent, not the returned one. The Company_Updated send is not awaited.
    /// </summary>
    public async Task<Company> Company_UpdateAsync(Company company)
    {
        var updatedCompany = await _companyService.UpdateAsync(company);
        Clients.Others.Company_Updated(company);

        return updatedCompany;
    }

    public async Task<BOM?> BOM_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _bomService.FindByIdAsync(id, includes);
    }

    public async Task<List<BOM>> BOM_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _bomService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<BOM>> BOM_GetByProductIdAsync(Guid productId, string[]? includes = null)
    {
        return await _bomService.GetByProductIdAsync(productId, includes);
    }

    /// <summary>
    /// Unlike most entity writes in this hub, BOM add, update and delete send no message to other
    /// clients. Those clients see the changes only by reading again.
    /// </summary>
    public async Task<BOM> BOM_AddAsync(BOM bom)
    {
        return await _bomService.AddAsync(bom);
    }

    public async Task<BOM> BOM_UpdateAsync(BOM bom)
    {
        return await _bomService.UpdateAsync(bom);
    }

    public async Task<bool> BOM_DeleteAsync(BOM bom)
    {
        return await _bomService.DeleteAsync(bom);
    }

    /// <summary>
    /// Countries are read-only through this hub: a lookup by ISO2 code, the full list, and the rows
    /// changed since a given time.
    /// </summary>
    public async Task<Country?> Country_FindByIso2Async(string iso2, string[]? includes = null)
    {
        return await _countryService.FindByIso2Async(iso2, includes);
    }

    public async Task<List<Country>> Country_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _countryService.GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// The GetUpdatedSince methods throughout the hub forward the DateTime unchanged. No time zone
    /// conversion happens here, so the caller and the service must agree on the value's kind.
    /// </summary>
    public async Task<List<Country>> Country_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _countryService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<Customer?> Customer_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _customerService.FindByIdAsync(id, includes);
    }

    public async Task<Customer?> Customer_FindByCodeAsync(string code, string[]? includes = null)
    {
        return await _customerService.FindByCodeAsync(code, includes);
    }

    public async Task<Customer?> Customer_FindByVatNumberAsync(string vatNumber, string[]? includes = null)
    {
        return await _customerService.FindByVatNumberAsync(vatNumber, includes);
    }

    public async Task<List<Customer>> Customer_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _customerService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<Customer>> Customer_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _customerService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Page number and page size reach the service unchecked, so what zero or a negative value does
    /// is decided there.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<Customer>> Customer_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _customerService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<Shared.Common.PaginatedResult<Customer>> Customer_GetPaginated2Async(int pageNumber, int pageSize, string? search = null, List<SerializableOrderCriterion>? serializableOrderCriteria = null, string[]? includes = null)
    {
        // SerializableOrderCriterion is the form sent over the wire, and each one is converted to
        // OrderCriterion<Customer> before the service call. A null list stays null through the ?.
        // chain, and an empty list becomes an empty typed list.
        var orderCriteria = serializableOrderCriteria?.Select(soc => SerializableOrderCriterion.ToOrderCriterion<Customer>(soc)).ToList();
        return await _customerService.GetPaginated2Async(pageNumber, pageSize, search, orderCriteria, includes);
    }

    /// <summary>
    /// Unlike GetPaginated2, the navigation methods take typed OrderCriterion&lt;Customer&gt; lists
    /// directly, so whatever a caller sends must deserialize into that type.
    /// </summary>
    public async Task<Customer?> Customer_GetFirstAsync(List<OrderCriterion<Customer>>? orderCriteria = null, string[]? includes = null)
    {
        return await _customerService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Customer?> Customer_GetLastAsync(List<OrderCriterion<Customer>>? orderCriteria = null, string[]? includes = null)
    {
        return await _customerService.GetLastAsync(orderCriteria, includes);
    }

    /// <summary>
    /// currentId is the record the caller is positioned on, and the service chooses its neighbour
    /// under the given ordering. A null from the service is returned as it is.
    /// </summary>
    public async Task<Customer?> Customer_GetNextAsync(Guid currentId, List<OrderCriterion<Customer>>? orderCriteria = null, string[]? includes = null)
    {
        return await _customerService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Customer?> Customer_GetPreviousAsync(Guid currentId, List<OrderCriterion<Customer>>? orderCriteria = null, string[]? includes = null)
    {
        return await _customerService.GetPreviousAsync(currentId, orderCriteria, includes);
    }

    /// <summary>
    /// This is the write pattern used by most entities below: save through the service, notify
    /// Others without awaiting, then return the service's result. Customer_Created carries the
    /// argument object, while the caller receives the object the service returned.
    /// </summary>
    public async Task<Customer> Customer_AddAsync(Customer customer)
    {
        Customer newCustomer = await _customerService.AddAsync(customer);
        Clients.Others.Customer_Created(customer);

        return newCustomer;
    }

    public async Task<Customer> Customer_UpdateAsync(Customer customer)
    {
        var updatedCustomer = await _customerService.UpdateAsync(customer);
        Clients.Others.Customer_Updated(customer);

        return updatedCustomer;
    }

    /// <summary>
    /// Customer_Deleted is sent only when the service reports success. A false result is returned
    /// to the caller and other clients hear nothing.
    /// </summary>
    public async Task<bool> Customer_DeleteAsync(Customer customer)
    {
        var success = await _customerService.DeleteAsync(customer);
        if (success)
            Clients.Others.Customer_Deleted(customer);

        return success;
    }

    /// <summary>
    /// The service's two counts are returned as a tuple and also forwarded to other clients as one
    /// Customers_Changed message, with the third count fixed at 0. Example: a service result of (3,
    /// 5) sends (3, 5, 0) and returns (3, 5). The message goes out even when both counts are zero.
    /// </summary>
    public async Task<(int, int)> Customer_SaveManyAsync(List<Customer> customers)
    {
        var (created, updated) = await _customerService.SaveManyAsync(customers);
        Clients.Others.Customers_Changed(created, updated, 0);
        return (created, updated);
    }

    /// <summary>
    /// seriesId may be null and is forwarded as given; the service decides what a missing series
    /// selects.
    /// </summary>
    public async Task<List<Document>> Document_GetAllAsync(Guid? seriesId, string[]? includes = null, bool includeDeleted = false)
    {
        return await _documentService.GetAllAsync(seriesId, includes, includeDeleted);
    }

    /// <summary>
    /// The id collection is forwarded as received, and the hub does not remove duplicates or reject
    /// an empty set.
    /// </summary>
    public async Task<List<Document>> Document_GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null)
    {
        return await _documentService.GetByIdsAsync(ids, includes);
    }

    public async Task<List<Document>> Document_GetDocumentWithRelatedList(Guid id, string[]? includes = null)
    {
        return await _documentService.GetDocumentWithRelatedList(id, includes);
    }

    public async Task<List<Document>> Document_GetAllOfType(Guid documentTypeId, string[]? includes = null)
    {
        return await _documentService.GetAllOfType(documentTypeId, includes);
    }

    /// <summary>
    /// The date is forwarded unchanged, with its time part included.
    /// </summary>
    public async Task<List<Document>> Document_GetAllOfTypeAndDate(Guid documentTypeId, DateTime date, string[]? includes = null)
    {
        return await _documentService.GetAllOfTypeAndDate(documentTypeId, date, includes);
    }

    public async Task<List<Document>> Document_GetAllOfTypeDateAndDestinationLocation(Guid documentTypeId, DateTime date, Guid locationId, string[]? includes = null)
    {
        return await _documentService.GetAllOfTypeDateAndDestinationLocation(documentTypeId, date, locationId, includes);
    }

    public async Task<List<Document>> Document_GetAllOfTypeSeriesAndSupplier(Guid documentTypeId, Guid? seriesId, Guid? supplierId, string[]? includes = null)
    {
        return await _documentService.GetAllOfTypeSeriesAndSupplier(documentTypeId, seriesId, supplierId, includes);
    }

    public async Task<List<Document>> Document_GetAllOfTypeSeriesAndCustomer(Guid documentTypeId, Guid? seriesId, Guid? customerId, string[]? includes = null)
    {
        return await _documentService.GetAllOfTypeSeriesAndCustomer(documentTypeId, seriesId, customerId, includes);
    }

    /// <summary>
    /// The status is chosen by its code string. The result, which may be null, is sent to other
    /// clients as Document_Updated with no null check and without awaiting.
    /// </summary>
    public async Task<Document?> Document_SetDocumentStatusAsync(Guid documentId, string documentStatusCode)
    {
        Document? updatedDocument = await _documentService.SetDocumentStatusAsync(documentId, documentStatusCode);
        Clients.Others.Document_Updated(updatedDocument);

        return updatedDocument;
    }

    /// <summary>
    /// Each successful save is announced as Document_Created, whatever the service did with the
    /// document. Other clients receive the document the service returned, not the argument.
    /// </summary>
    public async Task<Document?> Document_SaveDocumentAsync(Document document)
    {
        Document? updatedDocument = await _documentService.SaveDocumentAsync(document);
        Clients.Others.Document_Created(updatedDocument);

        return updatedDocument;
    }

    /// <summary>
    /// Writes one line per incoming document to standard output, then makes a single service call.
    /// No message goes to other clients, so a sync becomes visible to them only through later reads
    /// such as Document_GetUpdatedSinceAsync. An empty list logs nothing but still calls the
    /// service.
    /// </summary>
    public async Task<List<Document>> Document_SyncManyAsync(List<Document> documents)
    {
        foreach (var document in documents)
        {
            Console.WriteLine($"Synching document {document.Id}");
        }
        return await _documentService.SyncManyAsync(documents);
    }

    /// <summary>
    /// Both filters are nullable and are forwarded exactly as received.
    /// </summary>
    public async Task<DateTime?> Document_GetLastDateAsync(Guid? documentTypeId, Guid? seriesId)
    {
        return await _documentService.GetLastDateAsync(documentTypeId, seriesId);
    }

    /// <summary>
    /// The defaults make every filter optional. A null result from the service passes back
    /// unchanged.
    /// </summary>
    public async Task<DateTime?> Document_GetLastUpdatedAtAsync(Guid? seriesId = default, Guid? destinationLocationId = default, bool includeDeleted = false)
    {
        return await _documentService.GetLastUpdatedAtAsync(seriesId, destinationLocationId, includeDeleted);
    }

    public async Task<List<Document>> Document_GetUpdatedSinceAsync(DateTime dateTime, Guid? seriesId, string[]? includes = null, bool includeDeleted = false)
    {
        return await _documentService.GetUpdatedSinceAsync(dateTime, seriesId, includes, includeDeleted);
    }

    public async Task<Document?> Document_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _documentService.FindByIdAsync(id, includes);
    }

    public async Task<Document?> Document_FindByBarcodeAsync(string barcode, string[]? includes = null)
    {
        return await _documentService.FindByBarcodeAsync(barcode, includes);
    }

    public async Task<Document?> Document_FindByRelatedDocumentIdAsync(Guid id, string[]? includes = null)
    {
        return await _documentService.FindByRelatedDocumentIdAsync(id, includes);
    }

    /// <summary>
    /// Here the include list is named includeProperties; it is forwarded in the same position that
    /// includes takes in other methods.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<Document>> Document_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includeProperties = null)
    {
        return await _documentService.GetPaginatedAsync(pageNumber, pageSize, search, includeProperties);
    }

    /// <summary>
    /// Document type and series are both optional here, whereas the Document navigation methods
    /// below require both.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<Document>> Document_GetPaginatedOfTypeAndSeriesAsync(Guid? documentTypeId, Guid? seriesId, int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _documentService.GetPaginatedOfTypeAndSeriesAsync(documentTypeId, seriesId, pageNumber, pageSize, search, includes);
    }

    /// <summary>
    /// Document navigation passes the document type and series to the service along with the
    /// ordering. For the other entities, navigation takes the ordering alone.
    /// </summary>
    public async Task<Document?> Document_GetFirstAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
    {
        return await _documentService.GetFirstAsync(documentTypeId, seriesId, orderCriteria, includes);
    }

    public async Task<Document?> Document_GetLastAsync(Guid documentTypeId, Guid seriesId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
    {
        return await _documentService.GetLastAsync(documentTypeId, seriesId, orderCriteria, includes);
    }

    public async Task<Document?> Document_GetNextAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
    {
        return await _documentService.GetNextAsync(documentTypeId, seriesId, currentId, orderCriteria, includes);
    }

    public async Task<Document?> Document_GetPreviousAsync(Guid documentTypeId, Guid seriesId, Guid currentId, List<OrderCriterion<Document>>? orderCriteria = null, string[]? includes = null)
    {
        return await _documentService.GetPreviousAsync(documentTypeId, seriesId, currentId, orderCriteria, includes);
    }


    /// <summary>
    /// Document lines can be read, added and updated through this hub but not deleted, and none of
    /// these calls notifies other clients.
    /// </summary>
    public async Task<List<DocumentLine>> DocumentLine_GetByDocumentIdAsync(Guid documentId, string[]? includes = null)
    {
        return await _documentLineService.GetByDocumentIdAsync(documentId, includes);
    }

    public async Task<DocumentLine> DocumentLine_AddAsync(DocumentLine documentLine)
    {
        return await _documentLineService.AddAsync(documentLine);
    }

    public async Task<DocumentLine> DocumentLine_UpdateAsync(DocumentLine documentLine)
    {
        return await _documentLineService.UpdateAsync(documentLine);
    }


    /// <summary>
    /// Allocations are read only by their document line id, and this hub exposes no way to write
    /// them.
    /// </summary>
    public async Task<List<DocumentLineAllocation>> DocumentLineAllocation_GetByDocumentLineIdAsync(Guid documentLineId, string[]? includes = null)
    {
        return await _documentLineAllocationService.GetByDocumentLineIdAsync(documentLineId, includes);
    }


    /// <summary>
    /// Looks a status up by the same kind of code string that Document_SetDocumentStatusAsync
    /// accepts.
    /// </summary>
    public async Task<DocumentStatus?> DocumentStatus_FindByCodeAsync(string code, string[]? includes = null)
    {
        return await _documentStatusService.FindByCodeAsync(code, includes);
    }

    public async Task<List<DocumentStatus>> DocumentStatus_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _documentStatusService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<DocumentStatus>> DocumentStatus_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _documentStatusService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }


    /// <summary>
    /// Document types are read-only through this hub: the full list, and the rows changed since a
    /// given time.
    /// </summary>
    public async Task<List<DocumentType>> DocumentType_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _documentTypeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<DocumentType>> DocumentType_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _documentTypeService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }


    /// <summary>
    /// The document type to status mappings are read-only here. GetByDocumentTypeId forwards a
    /// document type id for the service to filter on.
    /// </summary>
    public async Task<DocumentTypeDocumentStatusMapping?> DocumentTypeDocumentStatusMapping_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _documentTypeDocumentStatusMappingService.FindByIdAsync(id, includes);
    }

    public async Task<List<DocumentTypeDocumentStatusMapping>> DocumentTypeDocumentStatusMapping_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _documentTypeDocumentStatusMappingService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<DocumentTypeDocumentStatusMapping>> DocumentTypeDocumentStatusMapping_GetByDocumentTypeIdAsync(Guid documentTypeId, string[]? includes = null)
    {
        return await _documentTypeDocumentStatusMappingService.GetByDocumentTypeIdAsync(documentTypeId, includes);
    }

    public async Task<List<DocumentTypeDocumentStatusMapping>> DocumentTypeDocumentStatusMapping_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _documentTypeDocumentStatusMappingService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }


    public async Task<Driver?> Driver_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _driverService.FindByIdAsync(id, includes);
    }

    public async Task<List<Driver>> Driver_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _driverService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<Driver>> Driver_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _driverService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Paging for drivers takes no filter, only page, size, search and includes.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<Driver>> Driver_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _driverService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<Driver?> Driver_GetFirstAsync(List<OrderCriterion<Driver>>? orderCriteria = null, string[]? includes = null)
    {
        return await _driverService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Driver?> Driver_GetLastAsync(List<OrderCriterion<Driver>>? orderCriteria = null, string[]? includes = null)
    {
        return await _driverService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<Driver?> Driver_GetNextAsync(Guid currentId, List<OrderCriterion<Driver>>? orderCriteria = null, string[]? includes = null)
    {
        return await _driverService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Driver?> Driver_GetPreviousAsync(Guid currentId, List<OrderCriterion<Driver>>? orderCriteria = null, string[]? includes = null)
    {
        return await _driverService.GetPreviousAsync(currentId, orderCriteria, includes);
    }


    /// <summary>
    /// Follows the same write pattern as customers: the argument object is broadcast and the
    /// service's result is returned.
    /// </summary>
    public async Task<Driver> Driver_AddAsync(Driver driver)
    {
        Driver newDriver = await _driverService.AddAsync(driver);
        Clients.Others.Driver_Created(driver);

        return newDriver;
    }

    public async Task<Driver> Driver_UpdateAsync(Driver driver)
    {
        var updatedDriver = await _driverService.UpdateAsync(driver);
        Clients.Others.Driver_Updated(driver);
        // This update also writes a trace line to standard output after the broadcast is queued.
        Console.WriteLine($"Driver_Updated");
        return updatedDriver;
    }

    public async Task<bool> Driver_DeleteAsync(Driver driver)
    {
        var success = await _driverService.DeleteAsync(driver);
        if (success)
            Clients.Others.Driver_Deleted(driver);

        return success;
    }

    /// <summary>
    /// Drivers_Changed carries the created and updated counts, with 0 as the third count, and is
    /// sent whatever the counts are.
    /// </summary>
    public async Task<(int, int)> Driver_SaveManyAsync(List<Driver> drivers)
    {
        var (created, updated) = await _driverService.SaveManyAsync(drivers);
        Clients.Others.Drivers_Changed(created, updated, 0);
        return (created, updated);
    }





    /// <summary>
    /// Egg grader types are read-only here: the full list, changes since a time, and lookup by id.
    /// </summary>
    public async Task<List<EggGraderType>> EggGraderType_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggGraderTypeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<EggGraderType>> EggGraderType_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggGraderTypeService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<EggGraderType?> EggGraderType_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _eggGraderTypeService.FindByIdAsync(id, includes);
    }


    /// <summary>
    /// Grader to production system mappings can be added, updated and deleted through these
    /// methods, but no write notifies other clients.
    /// </summary>
    public async Task<List<EggGraderProductionSystemMapping>> EggGraderProductionSystemMapping_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggGraderProductionSystemMappingService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<EggGraderProductionSystemMapping>> EggGraderProductionSystemMapping_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggGraderProductionSystemMappingService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<EggGraderProductionSystemMapping?> EggGraderProductionSystemMapping_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _eggGraderProductionSystemMappingService.FindByIdAsync(id, includes);
    }

    /// <summary>
    /// The return type allows a null list as well as an empty one, and either is passed through
    /// unchanged.
    /// </summary>
    public async Task<List<EggGraderProductionSystemMapping>?> EggGraderProductionSystemMapping_GetByEggGraderIdAsync(Guid eggGraderId, string[]? includes = null)
    {
        return await _eggGraderProductionSystemMappingService.GetByEggGraderIdAsync(eggGraderId, includes);
    }

    public async Task<EggGraderProductionSystemMapping> EggGraderProductionSystemMapping_AddAsync(EggGraderProductionSystemMapping eggGraderProductionSystemMapping)
    {
        return await _eggGraderProductionSystemMappingService.AddAsync(eggGraderProductionSystemMapping);
    }

    public async Task<EggGraderProductionSystemMapping> EggGraderProductionSystemMapping_UpdateAsync(EggGraderProductionSystemMapping eggGraderProductionSystemMapping)
    {
        return await _eggGraderProductionSystemMappingService.UpdateAsync(eggGraderProductionSystemMapping);
    }

    public async Task<bool> EggGraderProductionSystemMapping_DeleteAsync(EggGraderProductionSystemMapping eggGraderProductionSystemMapping)
    {
        return await _eggGraderProductionSystemMappingService.DeleteAsync(eggGraderProductionSystemMapping);
    }





    public async Task<List<EggGrader>> EggGrader_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggGraderService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<EggGrader>> EggGrader_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggGraderService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Paging for graders names its include list includeProperties and forwards it unchanged.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<EggGrader>> EggGrader_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includeProperties = null)
    {
        return await _eggGraderService.GetPaginatedAsync(pageNumber, pageSize, search, includeProperties);
    }

    public async Task<EggGrader?> EggGrader_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _eggGraderService.FindByIdAsync(id, includes);
    }


    /// <summary>
    /// Grader add, update and delete follow the notify-others pattern, and the delete message is
    /// sent only after a successful delete.
    /// </summary>
    public async Task<EggGrader> EggGrader_AddAsync(EggGrader eggGrader)
    {
        EggGrader newEggGrader = await _eggGraderService.AddAsync(eggGrader);
        Clients.Others.EggGrader_Created(eggGrader);

        return newEggGrader;
    }

    public async Task<EggGrader> EggGrader_UpdateAsync(EggGrader eggGrader)
    {
        var updatedEggGrader = await _eggGraderService.UpdateAsync(eggGrader);
        Clients.Others.EggGrader_Updated(eggGrader);

        return updatedEggGrader;
    }

    public async Task<bool> EggGrader_DeleteAsync(EggGrader eggGrader)
    {
        var success = await _eggGraderService.DeleteAsync(eggGrader);
        if (success)
            Clients.Others.EggGrader_Deleted(eggGrader);

        return success;
    }





    /// <summary>
    /// Egg grades, production systems and sizes are exposed as reference data only: full lists and
    /// changes since a time, with no writes.
    /// </summary>
    public async Task<List<EggGrade>> EggGrade_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggGradeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<EggGrade>> EggGrade_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggGradeService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }




    public async Task<List<EggProductionSystem>> EggProductionSystem_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggProductionSystemService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<EggProductionSystem>> EggProductionSystem_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggProductionSystemService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<List<EggSize>> EggSize_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggSizeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<EggSize>> EggSize_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _eggSizeService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }



    /// <summary>
    /// Employees can be found by id or by code, and both lookups return null unchanged.
    /// </summary>
    public async Task<Employee?> Employee_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _employeeService.FindByIdAsync(id, includes);
    }

    public async Task<Employee?> Employee_FindByCodeAsync(string code, string[]? includes = null)
    {
        return await _employeeService.FindByCodeAsync(code, includes);
    }

    public async Task<List<Employee>> Employee_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _employeeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<Employee>> Employee_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _employeeService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<Shared.Common.PaginatedResult<Employee>> Employee_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _employeeService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<Employee?> Employee_GetFirstAsync(List<OrderCriterion<Employee>>? orderCriteria = null, string[]? includes = null)
    {
        return await _employeeService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Employee?> Employee_GetLastAsync(List<OrderCriterion<Employee>>? orderCriteria = null, string[]? includes = null)
    {
        return await _employeeService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<Employee?> Employee_GetNextAsync(Guid currentId, List<OrderCriterion<Employee>>? orderCriteria = null, string[]? includes = null)
    {
        return await _employeeService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Employee?> Employee_GetPreviousAsync(Guid currentId, List<OrderCriterion<Employee>>? orderCriteria = null, string[]? includes = null)
    {
        return await _employeeService.GetPreviousAsync(currentId, orderCriteria, includes);
    }


    /// <summary>
    /// The write pattern is unchanged here: the argument employee is broadcast and the service's
    /// result is returned.
    /// </summary>
    public async Task<Employee> Employee_AddAsync(Employee employee)
    {
        Employee newEmployee = await _employeeService.AddAsync(employee);
        Clients.Others.Employee_Created(employee);

        return newEmployee;
    }

    public async Task<Employee> Employee_UpdateAsync(Employee employee)
    {
        var updatedEmployee = await _employeeService.UpdateAsync(employee);
        Clients.Others.Employee_Updated(employee);

        return updatedEmployee;
    }

    public async Task<bool> Employee_DeleteAsync(Employee employee)
    {
        var success = await _employeeService.DeleteAsync(employee);
        if (success)
            Clients.Others.Employee_Deleted(employee);

        return success;
    }

    /// <summary>
    /// Employees_Changed carries the created and updated counts, with 0 as the third count.
    /// </summary>
    public async Task<(int, int)> Employee_SaveManyAsync(List<Employee> employees)
    {
        var (created, updated) = await _employeeService.SaveManyAsync(employees);
        Clients.Others.Employees_Changed(created, updated, 0);
        return (created, updated);
    }
    /// <summary>
    /// Handling units are looked up by label code, not by id, and have no single-item add, update
    /// or delete; writes arrive in bulk through HandlingUnit_SyncManyAsync.
    /// </summary>
    public async Task<HandlingUnit?> HandlingUnit_FindByLabelCodeAsync(string labelCode, string[]? includes = null)
    {
        return await _handlingUnitService.FindByLabelCodeAsync(labelCode, includes);
    }

    /// <summary>
    /// The filter, includes and includeDeleted are all optional and are forwarded as received.
    /// </summary>
    public async Task<List<HandlingUnit>> HandlingUnit_GetAllAsync(HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
    {
        return await _handlingUnitService.GetAllAsync(filter, includes, includeDeleted);
    }

    /// <summary>
    /// Accepts the same filter type as HandlingUnit_GetUpdatedSinceAsync, so a client can ask for
    /// the latest timestamp and for the changes since a time under one filter.
    /// </summary>
    public async Task<DateTime?> HandlingUnit_GetLastUpdatedAtAsync(HandlingUnitFilter? filter = null, bool includeDeleted = false)
    {
        return await _handlingUnitService.GetLastUpdatedAtAsync(filter, includeDeleted);
    }

    public async Task<List<HandlingUnit>> HandlingUnit_GetUpdatedSinceAsync(DateTime dateTime, HandlingUnitFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
    {
        return await _handlingUnitService.GetUpdatedSinceAsync(dateTime, filter, includes, includeDeleted);
    }

    public async Task<List<HandlingUnit>> HandlingUnit_GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null)
    {
        return await _handlingUnitService.GetByIdsAsync(ids, includes);
    }

    /// <summary>
    /// Bulk sync returns the service's list and sends no message to other clients.
    /// </summary>
    public async Task<List<HandlingUnit>> HandlingUnit_SyncManyAsync(List<HandlingUnit> handlingUnits)
    {
        return await _handlingUnitService.SyncManyAsync(handlingUnits);
    }





    public async Task<List<HandlingUnitType>> HandlingUnitType_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _handlingUnitTypeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<HandlingUnitType?> HandlingUnitType_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _handlingUnitTypeService.FindByIdAsync(id, includes);
    }

    public async Task<List<HandlingUnitType>> HandlingUnitType_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _handlingUnitTypeService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Paging for handling unit types takes no filter, only page, size, search and includes.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<HandlingUnitType>> HandlingUnitType_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _handlingUnitTypeService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<HandlingUnitType?> HandlingUnitType_GetFirstAsync(List<OrderCriterion<HandlingUnitType>>? orderCriteria = null, string[]? includes = null)
    {
        return await _handlingUnitTypeService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<HandlingUnitType?> HandlingUnitType_GetLastAsync(List<OrderCriterion<HandlingUnitType>>? orderCriteria = null, string[]? includes = null)
    {
        return await _handlingUnitTypeService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<HandlingUnitType?> HandlingUnitType_GetNextAsync(Guid currentId, List<OrderCriterion<HandlingUnitType>>? orderCriteria = null, string[]? includes = null)
    {
        return await _handlingUnitTypeService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<HandlingUnitType?> HandlingUnitType_GetPreviousAsync(Guid currentId, List<OrderCriterion<HandlingUnitType>>? orderCriteria = null, string[]? includes = null)
    {
        return await _handlingUnitTypeService.GetPreviousAsync(currentId, orderCriteria, includes);
    }


    /// <summary>
    /// Handling unit type writes broadcast the argument object. As elsewhere, the delete message
    /// depends on the service reporting success.
    /// </summary>
    public async Task<HandlingUnitType> HandlingUnitType_AddAsync(HandlingUnitType handlingUnitType)
    {
        HandlingUnitType newHandlingUnitType = await _handlingUnitTypeService.AddAsync(handlingUnitType);
        Clients.Others.HandlingUnitType_Created(handlingUnitType);

        return newHandlingUnitType;
    }

    public async Task<HandlingUnitType> HandlingUnitType_UpdateAsync(HandlingUnitType handlingUnitType)
    {
        var updatedHandlingUnitType = await _handlingUnitTypeService.UpdateAsync(handlingUnitType);
        Clients.Others.HandlingUnitType_Updated(handlingUnitType);

        return updatedHandlingUnitType;
    }

    public async Task<bool> HandlingUnitType_DeleteAsync(HandlingUnitType handlingUnitType)
    {
        var success = await _handlingUnitTypeService.DeleteAsync(handlingUnitType);
        if (success)
            Clients.Others.HandlingUnitType_Deleted(handlingUnitType);

        return success;
    }





    /// <summary>
    /// The inventory methods are read-only queries, and the optional filter is forwarded as given.
    /// </summary>
    public async Task<List<RawStockLevel>> Inventory_GetRawStockLevelsAsync(InventoryFilter? filter = null)
    {
        return await _inventoryService.GetRawStockLevelsAsync(filter);
    }

    public async Task<List<StockLevel>> Inventory_GetStockLevelsAsync(InventoryFilter? filter = null)
    {
        return await _inventoryService.GetStockLevelsAsync(filter);
    }

    /// <summary>
    /// productTypeId is optional and is forwarded as null when the caller leaves it out.
    /// </summary>
    public async Task<List<HandlingUnit>> Inventory_GetHandlingUnitsInLocationAsync(Guid locationId, Guid? productTypeId = null, string[]? includes = null)
    {
        return await _inventoryService.GetHandlingUnitsInLocationAsync(locationId, productTypeId, includes);
    }

    public async Task<List<StockMovement>> Inventory_GetStockHistoryAsync(Guid productId, InventoryFilter? filter = null)
    {
        return await _inventoryService.GetStockHistoryAsync(productId, filter);
    }

    public async Task<StockBalance?> Inventory_GetStockBalanceAsync(Guid productId)
    {
        return await _inventoryService.GetStockBalanceAsync(productId);
    }

    /// <summary>
    /// Returns the service's dictionary keyed by product id. The hub neither adds entries for ids
    /// the service left out nor removes any.
    /// </summary>
    public async Task<Dictionary<Guid, double>> Inventory_GetCurrentStockForProductsAsync(List<Guid> productIds)
    {
        return await _inventoryService.GetCurrentStockForProductsAsync(productIds);
    }







    /// <summary>
    /// Unlike the other mapping types in this hub, product to handling unit type mappings announce
    /// their writes to other clients.
    /// </summary>
    public async Task<List<ProductHandlingUnitTypeMapping>> ProductHandlingUnitTypeMapping_GetAllAsync(
        ProductHandlingUnitTypeMappingFilter? filter = null,
        string[]? includes = null,
        bool includeDeleted = false)
    {
        return await _productHandlingUnitTypeMappingService.GetAllAsync(filter, includes, includeDeleted);
    }

    public async Task<ProductHandlingUnitTypeMapping?> ProductHandlingUnitTypeMapping_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _productHandlingUnitTypeMappingService.FindByIdAsync(id, includes);
    }

    public async Task<List<ProductHandlingUnitTypeMapping>> ProductHandlingUnitTypeMapping_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _productHandlingUnitTypeMappingService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<Shared.Common.PaginatedResult<ProductHandlingUnitTypeMapping>> ProductHandlingUnitTypeMapping_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _productHandlingUnitTypeMappingService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }



    /// <summary>
    /// The argument mapping is broadcast as ProductHandlingUnitTypeMapping_Created, and the caller
    /// receives the service's result.
    /// </summary>
    public async Task<ProductHandlingUnitTypeMapping> ProductHandlingUnitTypeMapping_AddAsync(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping)
    {
        ProductHandlingUnitTypeMapping newProductHandlingUnitTypeMapping = await _productHandlingUnitTypeMappingService.AddAsync(productHandlingUnitTypeMapping);
        Clients.Others.ProductHandlingUnitTypeMapping_Created(productHandlingUnitTypeMapping);

        return newProductHandlingUnitTypeMapping;
    }

    public async Task<ProductHandlingUnitTypeMapping> ProductHandlingUnitTypeMapping_UpdateAsync(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping)
    {
        var updatedProductHandlingUnitTypeMapping = await _productHandlingUnitTypeMappingService.UpdateAsync(productHandlingUnitTypeMapping);
        Clients.Others.ProductHandlingUnitTypeMapping_Updated(productHandlingUnitTypeMapping);

        return updatedProductHandlingUnitTypeMapping;
    }

    public async Task<bool> ProductHandlingUnitTypeMapping_DeleteAsync(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping)
    {
        var success = await _productHandlingUnitTypeMappingService.DeleteAsync(productHandlingUnitTypeMapping);
        if (success)
            Clients.Others.ProductHandlingUnitTypeMapping_Deleted(productHandlingUnitTypeMapping);

        return success;
    }







    /// <summary>
    /// Location types are read-only here: lookup by id, the full list and changes since a time.
    /// </summary>
    public async Task<LocationType?> LocationType_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _locationTypeService.FindByIdAsync(id, includes);
    }

    public async Task<List<LocationType>> LocationType_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _locationTypeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<LocationType>> LocationType_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _locationTypeService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }


    public async Task<Location?> Location_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _locationService.FindByIdAsync(id, includes);
    }

    public async Task<List<Location>> Location_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _locationService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<List<Location>> Location_GetAllAsync(LocationFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
    {
        return await _locationService.GetAllAsync(filter, includes, includeDeleted);
    }

    /// <summary>
    /// Paging for locations also takes a LocationFilter, placed after search and before includes.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<Location>> Location_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, LocationFilter? filter = null, string[]? includes = null)
    {
        return await _locationService.GetPaginatedAsync(pageNumber, pageSize, search, filter, includes);
    }

    public async Task<Location?> Location_GetFirstAsync(List<OrderCriterion<Location>>? orderCriteria = null, string[]? includes = null)
    {
        return await _locationService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Location?> Location_GetLastAsync(List<OrderCriterion<Location>>? orderCriteria = null, string[]? includes = null)
    {
        return await _locationService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<Location?> Location_GetNextAsync(Guid currentId, List<OrderCriterion<Location>>? orderCriteria = null, string[]? includes = null)
    {
        return await _locationService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Location?> Location_GetPreviousAsync(Guid currentId, List<OrderCriterion<Location>>? orderCriteria = null, string[]? includes = null)
    {
        return await _locationService.GetPreviousAsync(currentId, orderCriteria, includes);
    }

    /// <summary>
    /// Location writes broadcast the argument object, and the delete message is sent only after a
    /// successful delete.
    /// </summary>
    public async Task<Location> Location_AddAsync(Location location)
    {
        Location newLocation = await _locationService.AddAsync(location);
        Clients.Others.Location_Created(location);

        return newLocation;
    }

    public async Task<Location> Location_UpdateAsync(Location location)
    {
        var updatedLocation = await _locationService.UpdateAsync(location);
        Clients.Others.Location_Updated(location);

        return updatedLocation;
    }

    public async Task<bool> Location_DeleteAsync(Location location)
    {
        var success = await _locationService.DeleteAsync(location);
        if (success)
            Clients.Others.Location_Deleted(location);

        return success;
    }




    /// <summary>
    /// Lots have reads, a last-updated query and bulk sync, but no single-item add, update or
    /// delete.
    /// </summary>
    public async Task<Lot?> Lot_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _lotService.FindByIdAsync(id, includes);
    }

    public async Task<List<Lot>> Lot_GetByIdsAsync(IEnumerable<Guid> ids, string[]? includes = null)
    {
        return await _lotService.GetByIdsAsync(ids, includes);
    }

    /// <summary>
    /// GetAll for lots takes no includeDeleted argument, unlike most GetAll methods in this hub.
    /// </summary>
    public async Task<List<Lot>> Lot_GetAllAsync(LotFilter? filter = null, string[]? includes = null)
    {
        return await _lotService.GetAllAsync(filter, includes);
    }

    public async Task<DateTime?> Lot_GetLastUpdatedAtAsync(LotFilter? filter = null, bool includeDeleted = false)
    {
        return await _lotService.GetLastUpdatedAtAsync(filter, includeDeleted);
    }

    public async Task<List<Lot>> Lot_GetUpdatedSinceAsync(DateTime dateTime, LotFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
    {
        return await _lotService.GetUpdatedSinceAsync(dateTime, filter, includes, includeDeleted);
    }

    public async Task<Shared.Common.PaginatedResult<Lot>> Lot_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _lotService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    /// <summary>
    /// Lot sync returns the service's list and sends no message to other clients.
    /// </summary>
    public async Task<List<Lot>> Lot_SyncManyAsync(List<Lot> lots)
    {
        return await _lotService.SyncManyAsync(lots);
    }



    /// <summary>
    /// Lot types are read-only here: lookup by id, the full list and changes since a time.
    /// </summary>
    public async Task<LotType?> LotType_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _lotTypeService.FindByIdAsync(id, includes);
    }

    public async Task<List<LotType>> LotType_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _lotTypeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<LotType>> LotType_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _lotTypeService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }


    /// <summary>
    /// Receives a whole PackSpecProduct from the caller, plus a quantity and a location id, and
    /// returns the service's stock model list. The hub does no arithmetic on the quantity.
    /// </summary>
    public async Task<List<PackagingMaterialStockModel>> PackagingMaterial_GetPackagingMaterialStockAsync(PackSpecProduct packSpecProduct, double quantity, Guid locationId)
    {
        return await _packagingMaterialService.GetPackagingMaterialStockAsync(packSpecProduct, quantity, locationId);
    }



    public async Task<PackSpec?> PackSpec_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _packSpecService.FindByIdAsync(id, includes);
    }

    public async Task<List<PackSpec>> PackSpec_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _packSpecService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<PackSpec>> PackSpec_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _packSpecService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Paging for pack specs takes no filter, only page, size, search and includes.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<PackSpec>> PackSpec_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _packSpecService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<PackSpec?> PackSpec_GetFirstAsync(List<OrderCriterion<PackSpec>>? orderCriteria = null, string[]? includes = null)
    {
        return await _packSpecService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<PackSpec?> PackSpec_GetLastAsync(List<OrderCriterion<PackSpec>>? orderCriteria = null, string[]? includes = null)
    {
        return await _packSpecService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<PackSpec?> PackSpec_GetNextAsync(Guid currentId, List<OrderCriterion<PackSpec>>? orderCriteria = null, string[]? includes = null)
    {
        return await _packSpecService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<PackSpec?> PackSpec_GetPreviousAsync(Guid currentId, List<OrderCriterion<PackSpec>>? orderCriteria = null, string[]? includes = null)
    {
        return await _packSpecService.GetPreviousAsync(currentId, orderCriteria, includes);
    }


    /// <summary>
    /// Pack spec writes follow the notify-others pattern, with the argument object broadcast.
    /// </summary>
    public async Task<PackSpec> PackSpec_AddAsync(PackSpec packSpec)
    {
        PackSpec newPackSpec = await _packSpecService.AddAsync(packSpec);
        Clients.Others.PackSpec_Created(packSpec);

        return newPackSpec;
    }

    public async Task<PackSpec> PackSpec_UpdateAsync(PackSpec packSpec)
    {
        var updatedPackSpec = await _packSpecService.UpdateAsync(packSpec);
        Clients.Others.PackSpec_Updated(packSpec);

        return updatedPackSpec;
    }

    public async Task<bool> PackSpec_DeleteAsync(PackSpec packSpec)
    {
        var success = await _packSpecService.DeleteAsync(packSpec);
        if (success)
            Clients.Others.PackSpec_Deleted(packSpec);

        return success;
    }



    /// <summary>
    /// Pack spec levels, materials and products are exposed here as lists only, with no writes.
    /// </summary>
    public async Task<List<PackSpecLevel>> PackSpecLevel_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _packSpecLevelService.GetAllAsync(includes, includeDeleted);
    }




    public async Task<List<PackSpecMaterial>> PackSpecMaterial_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _packSpecMaterialService.GetAllAsync(includes, includeDeleted);
    }



    public async Task<List<PackSpecProduct>> PackSpecProduct_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _packSpecProductService.GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// The product id is forwarded to the service, which decides which pack spec products belong to
    /// it.
    /// </summary>
    public async Task<List<PackSpecProduct>> PackSpecProduct_GetByProductIdAsync(Guid productId, string[]? includes = null)
    {
        return await _packSpecProductService.GetByProductIdAsync(productId, includes);
    }


    /// <summary>
    /// includes has no default value here, so callers must supply an argument for it; SignalR does
    /// not enforce the non-nullable annotation, so a null can still arrive.
    /// </summary>
    public async Task<List<ProductType>> ProductType_GetAllAsync(string[] includes, bool includeDeleted = false)
    {
        return await _productTypeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<ProductCategory>> ProductCategory_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _productCategoryService.GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// Products can be looked up by id, by reference, by barcode, or by a reference or GTIN within
    /// one supplier.
    /// </summary>
    public async Task<Product?> Product_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _productService.FindByIdAsync(id, includes);
    }

    public async Task<Product?> Product_FindByReferenceAsync(string reference, string[]? includes = null)
    {
        return await _productService.FindByReferenceAsync(reference, includes);
    }

    public async Task<Product?> Product_FindByBarcodeAsync(string barcode, string[]? includes = null)
    {
        return await _productService.FindByBarcodeAsync(barcode, includes);
    }

    /// <summary>
    /// The supplier-scoped lookups need both the supplier id and the code, and both are forwarded
    /// unchanged.
    /// </summary>
    public async Task<Product?> Product_FindBySupplierReferenceAsync(Guid supplierId, string reference, string[]? includes = null)
    {
        return await _productService.FindBySupplierReferenceAsync(supplierId, reference, includes);
    }

    public async Task<Product?> Product_FindBySupplierGTINAsync(Guid supplierId, string gtin, string[]? includes = null)
    {
        return await _productService.FindBySupplierGTINAsync(supplierId, gtin, includes);
    }

    public async Task<List<Product>> Product_GetAllAsync(ProductFilter? filter = null, string[]? includes = null)
    {
        return await _productService.GetAllAsync(filter, includes);
    }

    public async Task<List<Product>> Product_GetOfTypeAsync(Guid productTypeId, string[]? includes = null)
    {
        return await _productService.GetOfTypeAsync(productTypeId, includes);
    }

    public async Task<List<Shared.Data.Entities.Product>> Product_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _productService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Paging for products takes a ProductFilter between search and includes.
    /// </summary>
    public async Task<PaginatedResult<Product>> Product_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, ProductFilter? filter = null, string[]? includes = null)
    {
        return await _productService.GetPaginatedAsync(pageNumber, pageSize, search, filter, includes);
    }

    public async Task<Product?> Product_GetFirstAsync(List<OrderCriterion<Product>>? orderCriteria = null, string[]? includes = null)
    {
        return await _productService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Product?> Product_GetLastAsync(List<OrderCriterion<Product>>? orderCriteria = null, string[]? includes = null)
    {
        return await _productService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<Product?> Product_GetNextAsync(Guid currentId, List<OrderCriterion<Product>>? orderCriteria = null, string[]? includes = null)
    {
        return await _productService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Product?> Product_GetPreviousAsync(Guid currentId, List<OrderCriterion<Product>>? orderCriteria = null, string[]? includes = null)
    {
        return await _productService.GetPreviousAsync(currentId, orderCriteria, includes);
    }

    /// <summary>
    /// Product writes broadcast the argument object, while the caller receives the service's
    /// result.
    /// </summary>
    public async Task<Product> Product_AddAsync(Product product)
    {
        Product newProduct = await _productService.AddAsync(product);
        Clients.Others.Product_Created(product);

        return newProduct;
    }

    public async Task<Product> Product_UpdateAsync(Product product)
    {
        var updatedProduct = await _productService.UpdateAsync(product);
        Clients.Others.Product_Updated(product);

        return updatedProduct;
    }

    public async Task<bool> Product_DeleteAsync(Product product)
    {
        var success = await _productService.DeleteAsync(product);
        if (success)
            Clients.Others.Product_Deleted(product);

        return success;
    }

    /// <summary>
    /// Products_Changed carries the created and updated counts, with 0 as the third count.
    /// </summary>
    public async Task<(int, int)> Product_SaveManyAsync(List<Product> products)
    {
        var (created, updated) = await _productService.SaveManyAsync(products);
        Clients.Others.Products_Changed(created, updated, 0);
        return (created, updated);
    }


    /// <summary>
    /// Product to egg size mappings can be written through these methods, but their writes send
    /// nothing to other clients.
    /// </summary>
    public async Task<List<ProductEggSizeMapping>> ProductEggSizeMapping_GetAllAsync(ProductEggSizeMappingFilter? filter = null, string[]? includes = null, bool includeDeleted = false)
    {
        return await _productEggSizeMappingService.GetAllAsync(filter, includes, includeDeleted);
    }

    public async Task<List<ProductEggSizeMapping>> ProductEggSizeMapping_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _productEggSizeMappingService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<ProductEggSizeMapping?> ProductEggSizeMapping_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _productEggSizeMappingService.FindByIdAsync(id, includes);
    }

    /// <summary>
    /// The return type allows a null list, which is passed through unchanged.
    /// </summary>
    public async Task<List<ProductEggSizeMapping>?> ProductEggSizeMapping_GetByProductIdAsync(Guid productId, string[]? includes = null)
    {
        return await _productEggSizeMappingService.GetByProductIdAsync(productId, includes);
    }
    public async Task<ProductEggSizeMapping> ProductEggSizeMapping_AddAsync(ProductEggSizeMapping productEggSizeMapping)
    {
        return await _productEggSizeMappingService.AddAsync(productEggSizeMapping);
    }

    public async Task<ProductEggSizeMapping> ProductEggSizeMapping_UpdateAsync(ProductEggSizeMapping productEggSizeMapping)
    {
        return await _productEggSizeMappingService.UpdateAsync(productEggSizeMapping);
    }

    public async Task<bool> ProductEggSizeMapping_DeleteAsync(ProductEggSizeMapping productEggSizeMapping)
    {
        return await _productEggSizeMappingService.DeleteAsync(productEggSizeMapping);
    }





    /// <summary>
    /// Production states are exposed as a plain list only.
    /// </summary>
    public async Task<List<ProductionState>> ProductionState_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _productionStateService.GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// Series can be found by id or by code, and both lookups return null unchanged.
    /// </summary>
    public async Task<Series?> Series_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _seriesService.FindByIdAsync(id, includes);
    }

    public async Task<Series?> Series_FindByCodeAsync(string code, string[]? includes = null)
    {
        return await _seriesService.FindByCodeAsync(code, includes);
    }

    public async Task<List<Series>> Series_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _seriesService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<Series>> Series_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _seriesService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<Shared.Common.PaginatedResult<Series>> Series_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _seriesService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<Series?> Series_GetFirstAsync(List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null)
    {
        return await _seriesService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Series?> Series_GetLastAsync(List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null)
    {
        return await _seriesService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<Series?> Series_GetNextAsync(Guid currentId, List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null)
    {
        return await _seriesService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Series?> Series_GetPreviousAsync(Guid currentId, List<OrderCriterion<Series>>? orderCriteria = null, string[]? includes = null)
    {
        return await _seriesService.GetPreviousAsync(currentId, orderCriteria, includes);
    }


    /// <summary>
    /// Series writes follow the notify-others pattern, with the argument object broadcast.
    /// </summary>
    public async Task<Series> Series_AddAsync(Series series)
    {
        Series newSeries = await _seriesService.AddAsync(series);
        Clients.Others.Series_Created(series);

        return newSeries;
    }

    public async Task<Series> Series_UpdateAsync(Series series)
    {
        var updatedSeries = await _seriesService.UpdateAsync(series);
        Clients.Others.Series_Updated(series);

        return updatedSeries;
    }

    public async Task<bool> Series_DeleteAsync(Series series)
    {
        var success = await _seriesService.DeleteAsync(series);
        if (success)
            Clients.Others.Series_Deleted(series);

        return success;
    }



    /// <summary>
    /// Stock tracking types are read-only here: lookup by id and the full list.
    /// </summary>
    public async Task<StockTrackingType?> StockTrackingType_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _stockTrackingTypeService.FindByIdAsync(id, includes);
    }

    public async Task<List<StockTrackingType>> StockTrackingType_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _stockTrackingTypeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<Supplier>> Supplier_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _supplierService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<Supplier?> Supplier_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _supplierService.FindByIdAsync(id, includes);
    }

    public async Task<Supplier?> Supplier_FindByCodeAsync(string code, string[]? includes = null)
    {
        return await _supplierService.FindByCodeAsync(code, includes);
    }

    public async Task<List<Supplier>> Supplier_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _supplierService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// supplierFilter sits between search and includes, and all three are optional.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<Supplier>> Supplier_GetPaginatedAsync(
        int pageNumber,
        int pageSize,
        string? search = null,
        SupplierFilter? supplierFilter = null,
        string[]? includes = null)
    {
        return await _supplierService.GetPaginatedAsync(pageNumber, pageSize, search, supplierFilter, includes);
    }

    public async Task<Supplier?> Supplier_GetFirstAsync(List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null)
    {
        return await _supplierService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Supplier?> Supplier_GetLastAsync(List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null)
    {
        return await _supplierService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<Supplier?> Supplier_GetNextAsync(Guid currentId, List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null)
    {
        return await _supplierService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Supplier?> Supplier_GetPreviousAsync(Guid currentId, List<OrderCriterion<Supplier>>? orderCriteria = null, string[]? includes = null)
    {
        return await _supplierService.GetPreviousAsync(currentId, orderCriteria, includes);
    }

    /// <summary>
    /// Supplier writes broadcast the argument object, and the caller receives the service's result.
    /// </summary>
    public async Task<Supplier> Supplier_AddAsync(Supplier supplier)
    {
        Supplier newSupplier = await _supplierService.AddAsync(supplier);
        Clients.Others.Supplier_Created(supplier);

        return newSupplier;
    }

    public async Task<Supplier> Supplier_UpdateAsync(Supplier supplier)
    {
        var updatedSupplier = await _supplierService.UpdateAsync(supplier);
        Clients.Others.Supplier_Updated(supplier);

        return updatedSupplier;
    }

    public async Task<bool> Supplier_DeleteAsync(Supplier supplier)
    {
        var success = await _supplierService.DeleteAsync(supplier);
        if (success)
            Clients.Others.Supplier_Deleted(supplier);

        return success;
    }

    /// <summary>
    /// Suppliers_Changed carries the created and updated counts, with 0 as the third count.
    /// </summary>
    public async Task<(int, int)> Supplier_SaveManyAsync(List<Supplier> suppliers)
    {
        var (created, updated) = await _supplierService.SaveManyAsync(suppliers);
        Clients.Others.Suppliers_Changed(created, updated, 0);
        return (created, updated);
    }



    public async Task<Terminal?> Terminal_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _terminalService.FindByIdAsync(id, includes);
    }

    public async Task<Terminal?> Terminal_FindByCodeAsync(string code, string[]? includes = null)
    {
        return await _terminalService.FindByCodeAsync(code, includes);
    }

    public async Task<List<Shared.Data.Entities.Terminal>> Terminal_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalService.GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// Lists terminals by the code of their terminal type, which the service resolves.
    /// </summary>
    public async Task<List<Terminal>> Terminal_GetByTerminalTypeCodeAsync(string terminalTypeCode, string[]? includes = null)
    {
        return await _terminalService.GetByTerminalTypeCodeAsync(terminalTypeCode, includes);
    }

    public async Task<List<Shared.Data.Entities.Terminal>> Terminal_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<Shared.Common.PaginatedResult<Shared.Data.Entities.Terminal>> Terminal_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includeProperties = null)
    {
        return await _terminalService.GetPaginatedAsync(pageNumber, pageSize, search, includeProperties);
    }

    public async Task<Shared.Data.Entities.Terminal?> Terminal_GetFirstAsync(List<OrderCriterion<Shared.Data.Entities.Terminal>>? orderCriteria = null, string[]? includes = null)
    {
        return await _terminalService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Shared.Data.Entities.Terminal?> Terminal_GetLastAsync(List<OrderCriterion<Shared.Data.Entities.Terminal>>? orderCriteria = null, string[]? includes = null)
    {
        return await _terminalService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<Shared.Data.Entities.Terminal?> Terminal_GetNextAsync(Guid currentId, List<OrderCriterion<Shared.Data.Entities.Terminal>>? orderCriteria = null, string[]? includes = null)
    {
        return await _terminalService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Shared.Data.Entities.Terminal?> Terminal_GetPreviousAsync(Guid currentId, List<OrderCriterion<Shared.Data.Entities.Terminal>>? orderCriteria = null, string[]? includes = null)
    {
        return await _terminalService.GetPreviousAsync(currentId, orderCriteria, includes);
    }

    /// <summary>
    /// Terminal_Created is a database-level event. It is separate from Terminal_Connected, which
    /// comes from OnConnectedAsync when a terminal's connection opens.
    /// </summary>
    public async Task<Terminal> Terminal_AddAsync(Terminal terminal)
    {
        Terminal newTerminal = await _terminalService.AddAsync(terminal);
        Clients.Others.Terminal_Created(terminal);

        return newTerminal;
    }

    public async Task<Terminal> Terminal_UpdateAsync(Terminal terminal)
    {
        var updatedTerminal = await _terminalService.UpdateAsync(terminal);
        Clients.Others.Terminal_Updated(terminal);

        return updatedTerminal;
    }

    public async Task<bool> Terminal_DeleteAsync(Terminal terminal)
    {
        var success = await _terminalService.DeleteAsync(terminal);
        if (success)
            Clients.Others.Terminal_Deleted(terminal);

        return success;
    }

    /// <summary>
    /// Routes a label print to one terminal by calling back into that terminal's own connection and
    /// waiting for its boolean answer. The result is false when the terminal is not in the
    /// connection map, when the proxy is null, or when the round trip throws.
    /// </summary>
    public async Task<bool> Terminal_PrintLabelsAsync(Guid terminalId, Guid documentId, string printer, string reportId, int numCopies)
    {
        // A terminal is reachable only while its latest connection is in the map. If it
        // disconnected, or never sent a TerminalId, the request ends here with false.
        if (!_terminalConnections.TryGetValue(terminalId, out var connectionId))
        {
            Console.WriteLine($"Terminal_PrintLabelsAsync - Terminal connection not found");
            return false;
        }

        // Clients.Client builds a proxy for the single connection id that was found in the map.
        var client = Clients.Client(connectionId);
        if (client == null)
        {
            Console.WriteLine($"Terminal_PrintLabelsAsync - Client is null");
            return false;
        }


        Console.WriteLine($"Terminal_PrintLabelsAsync - Calling Terminal_PrintLabelsAsync in client");
        try
        {
            // Awaiting a client method that returns a value makes the server wait for the terminal
            // to reply. The terminal's own answer becomes this method's result.
            return await client.Terminal_PrintLabelsAsync(documentId, printer, reportId, numCopies);
        }
        catch (Exception ex)
        {
            // Any exception from the round trip is written to standard output, message only, and
            // turned into false. The caller therefore cannot tell a failed print apart from an
            // unreachable terminal.
            Console.WriteLine($"Terminal_PrintLabelsAsync - Exception: {ex.Message}");
            return false;
        }

    }

    /// <summary>
    /// Uses the same routing and error handling as Terminal_PrintLabelsAsync but invokes the
    /// terminal's document print method. Every argument except terminalId is passed to the terminal
    /// as received.
    /// </summary>
    public async Task<bool> Terminal_PrintDocumentAsync(Guid terminalId, Guid documentId, string printer, string reportId, int numCopies)
    {
        if (!_terminalConnections.TryGetValue(terminalId, out var connectionId))
        {
            Console.WriteLine($"Terminal_PrintDocumentAsync - Terminal connection not found");
            return false;
        }

        var client = Clients.Client(connectionId);
        if (client == null)
        {
            Console.WriteLine($"Terminal_PrintDocumentAsync - Client is null");
            return false;
        }


        Console.WriteLine($"Terminal_PrintDocumentAsync - Calling Terminal_PrintDocumentAsync in client");
        try
        {
            return await client.Terminal_PrintDocumentAsync(documentId, printer, reportId, numCopies);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Terminal_PrintDocumentAsync - Exception: {ex.Message}");
            return false;
        }

    }


    /// <summary>
    /// Terminal screens are exposed as a plain list only.
    /// </summary>
    public async Task<List<TerminalScreen>> TerminalScreen_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalScreenService.GetAllAsync(includes, includeDeleted);
    }



    /// <summary>
    /// Terminal states can be added and updated here without any notification, and cannot be
    /// deleted through this hub.
    /// </summary>
    public async Task<TerminalState?> TerminalState_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _terminalStateService.FindByIdAsync(id, includes);
    }

    public async Task<List<TerminalState>> TerminalState_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalStateService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<TerminalState>> TerminalState_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalStateService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<TerminalState> TerminalState_AddAsync(TerminalState terminalState)
    {
        return await _terminalStateService.AddAsync(terminalState);
    }

    public async Task<TerminalState> TerminalState_UpdateAsync(TerminalState terminalState)
    {
        return await _terminalStateService.UpdateAsync(terminalState);
    }




    public async Task<List<TerminalTemplate>> TerminalTemplate_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalTemplateService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<TerminalTemplate>> TerminalTemplate_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalTemplateService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Paging for terminal templates takes no filter, only page, size, search and includes.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<TerminalTemplate>> TerminalTemplate_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _terminalTemplateService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<TerminalTemplate?> TerminalTemplate_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _terminalTemplateService.FindByIdAsync(id, includes);
    }

    public async Task<TerminalTemplate?> TerminalTemplate_GetFirstAsync(List<OrderCriterion<TerminalTemplate>>? orderCriteria = null, string[]? includes = null)
    {
        return await _terminalTemplateService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<TerminalTemplate?> TerminalTemplate_GetLastAsync(List<OrderCriterion<TerminalTemplate>>? orderCriteria = null, string[]? includes = null)
    {
        return await _terminalTemplateService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<TerminalTemplate?> TerminalTemplate_GetNextAsync(Guid currentId, List<OrderCriterion<TerminalTemplate>>? orderCriteria = null, string[]? includes = null)
    {
        return await _terminalTemplateService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<TerminalTemplate?> TerminalTemplate_GetPreviousAsync(Guid currentId, List<OrderCriterion<TerminalTemplate>>? orderCriteria = null, string[]? includes = null)
    {
        return await _terminalTemplateService.GetPreviousAsync(currentId, orderCriteria, includes);
    }

    /// <summary>
    /// Terminal template writes follow the notify-others pattern, with the argument object
    /// broadcast.
    /// </summary>
    public async Task<TerminalTemplate> TerminalTemplate_AddAsync(TerminalTemplate terminalTemplate)
    {
        TerminalTemplate newTerminalTemplate = await _terminalTemplateService.AddAsync(terminalTemplate);
        Clients.Others.TerminalTemplate_Created(terminalTemplate);

        return newTerminalTemplate;
    }

    public async Task<TerminalTemplate> TerminalTemplate_UpdateAsync(TerminalTemplate terminalTemplate)
    {
        var updatedTerminalTemplate = await _terminalTemplateService.UpdateAsync(terminalTemplate);
        Clients.Others.TerminalTemplate_Updated(terminalTemplate);

        return updatedTerminalTemplate;
    }

    public async Task<bool> TerminalTemplate_DeleteAsync(TerminalTemplate terminalTemplate)
    {
        var success = await _terminalTemplateService.DeleteAsync(terminalTemplate);
        if (success)
            Clients.Others.TerminalTemplate_Deleted(terminalTemplate);

        return success;
    }



    /// <summary>
    /// Template screens, terminal types and printers are listed here without writes, apart from the
    /// printer sync below.
    /// </summary>
    public async Task<List<TerminalTemplateScreen>> TerminalTemplateScreen_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalTemplateScreenService.GetAllAsync(includes, includeDeleted);
    }



    public async Task<List<TerminalType>> TerminalType_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalTypeService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<TerminalPrinter>> TerminalPrinter_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _terminalPrinterService.GetAllAsync(includes, includeDeleted);
    }

    /// <summary>
    /// Sends the terminal's printer names as a plain string list. The service receives the terminal
    /// id together with the names and returns its list, and nothing is broadcast.
    /// </summary>
    public async Task<List<TerminalPrinter>> TerminalPrinter_SyncAllAsync(Guid terminalId, List<string> printers)
    {
        return await _terminalPrinterService.SyncAllAsync(terminalId, printers);
    }

    public async Task<UOM?> UOM_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _uomService.FindByIdAsync(id, includes);
    }

    public async Task<List<UOM>> UOM_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _uomService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<UOM>> UOM_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _uomService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Paging for units of measure takes no filter, only page, size, search and includes.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<UOM>> UOM_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _uomService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<UOM?> UOM_GetFirstAsync(List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null)
    {
        return await _uomService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<UOM?> UOM_GetLastAsync(List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null)
    {
        return await _uomService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<UOM?> UOM_GetNextAsync(Guid currentId, List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null)
    {
        return await _uomService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<UOM?> UOM_GetPreviousAsync(Guid currentId, List<OrderCriterion<UOM>>? orderCriteria = null, string[]? includes = null)
    {
        return await _uomService.GetPreviousAsync(currentId, orderCriteria, includes);
    }


    /// <summary>
    /// Unlike most entity writes, UOM add and update broadcast the object the service returned, so
    /// other clients get the same object the caller receives. Delete still broadcasts the argument.
    /// </summary>
    public async Task<UOM> UOM_AddAsync(UOM uom)
    {
        UOM newUOM = await _uomService.AddAsync(uom);
        Clients.Others.UOM_Created(newUOM);

        return newUOM;
    }

    public async Task<UOM> UOM_UpdateAsync(UOM uom)
    {
        UOM updatedUOM = await _uomService.UpdateAsync(uom);
        Clients.Others.UOM_Updated(updatedUOM);

        return updatedUOM;
    }

    public async Task<bool> UOM_DeleteAsync(UOM uom)
    {
        var success = await _uomService.DeleteAsync(uom);
        if (success)
            Clients.Others.UOM_Deleted(uom);

        return success;
    }

    /// <summary>
    /// UOM categories are read-only here: the full list and changes since a time.
    /// </summary>
    public async Task<List<UOMCategory>> UOMCategory_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _uomCategoryService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<UOMCategory>> UOMCategory_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _uomCategoryService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }




    public async Task<List<User>> User_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _userService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<User?> User_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _userService.FindByIdAsync(id, includes);
    }
    
    public async Task<User?> User_FindByUsernameAsync(string username, string[]? includes = null)
    {
        return await _userService.FindByUsernameAsync(username, includes);
    }
    
    /// <summary>
    /// Looks a user up by PIN code directly through the user service. This is separate from
    /// Auth_LoginWithPinCode, which goes through the auth service.
    /// </summary>
    public async Task<User?> User_FindByPinCodeAsync(string pinCode, string[]? includes = null)
    {
        return await _userService.FindByPinCodeAsync(pinCode, includes);
    }

    /// <summary>
    /// The PIN code and the optional user id are both forwarded, and a missing id reaches the
    /// service as null.
    /// </summary>
    public async Task<bool> User_PinCodeExistsAsync(string pinCode, Guid? userId = default)
    {
        return await _userService.PinCodeExistsAsync(pinCode, userId);
    }

    public async Task<List<User>> User_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _userService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    public async Task<Shared.Common.PaginatedResult<User>> User_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includes = null)
    {
        return await _userService.GetPaginatedAsync(pageNumber, pageSize, search, includes);
    }

    public async Task<User?> User_GetFirstAsync(List<OrderCriterion<User>>? orderCriteria = null, string[]? includes = null)
    {
        return await _userService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<User?> User_GetLastAsync(List<OrderCriterion<User>>? orderCriteria = null, string[]? includes = null)
    {
        return await _userService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<User?> User_GetNextAsync(Guid currentId, List<OrderCriterion<User>>? orderCriteria = null, string[]? includes = null)
    {
        return await _userService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<User?> User_GetPreviousAsync(Guid currentId, List<OrderCriterion<User>>? orderCriteria = null, string[]? includes = null)
    {
        return await _userService.GetPreviousAsync(currentId, orderCriteria, includes);
    }

    /// <summary>
    /// User writes broadcast the argument object, and the caller receives the service's result.
    /// </summary>
    public async Task<User> User_AddAsync(User user)
    {
        User newUser = await _userService.AddAsync(user);
        Clients.Others.User_Created(user);

        return newUser;
    }

    public async Task<User> User_UpdateAsync(User user)
    {
        User updatedUser = await _userService.UpdateAsync(user);
        Clients.Others.User_Updated(user);

        return updatedUser;
    }

    public async Task<bool> User_DeleteAsync(User user)
    {
        var success = await _userService.DeleteAsync(user);
        if (success)
            Clients.Others.User_Deleted(user);

        return success;
    }




    public async Task<List<Vehicle>> Vehicle_GetAllAsync(string[]? includes = null, bool includeDeleted = false)
    {
        return await _vehicleService.GetAllAsync(includes, includeDeleted);
    }

    public async Task<List<Vehicle>> Vehicle_GetUpdatedSinceAsync(DateTime dateTime, string[]? includes = null, bool includeDeleted = false)
    {
        return await _vehicleService.GetUpdatedSinceAsync(dateTime, includes, includeDeleted);
    }

    /// <summary>
    /// Paging for vehicles names its include list includeProperties and forwards it unchanged.
    /// </summary>
    public async Task<Shared.Common.PaginatedResult<Vehicle>> Vehicle_GetPaginatedAsync(int pageNumber, int pageSize, string? search = null, string[]? includeProperties = null)
    {
        return await _vehicleService.GetPaginatedAsync(pageNumber, pageSize, search, includeProperties);
    }

    public async Task<Vehicle?> Vehicle_FindByIdAsync(Guid id, string[]? includes = null)
    {
        return await _vehicleService.FindByIdAsync(id, includes);
    }

    /// <summary>
    /// Vehicles can also be found by license plate, forwarded exactly as the caller typed it.
    /// </summary>
    public async Task<Vehicle?> Vehicle_FindByLicensePlateAsync(string licensePlate, string[]? includes = null)
    {
        return await _vehicleService.FindByLicensePlateAsync(licensePlate, includes);
    }

    public async Task<Vehicle?> Vehicle_GetFirstAsync(List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null)
    {
        return await _vehicleService.GetFirstAsync(orderCriteria, includes);
    }

    public async Task<Vehicle?> Vehicle_GetLastAsync(List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null)
    {
        return await _vehicleService.GetLastAsync(orderCriteria, includes);
    }

    public async Task<Vehicle?> Vehicle_GetNextAsync(Guid currentId, List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null)
    {
        return await _vehicleService.GetNextAsync(currentId, orderCriteria, includes);
    }

    public async Task<Vehicle?> Vehicle_GetPreviousAsync(Guid currentId, List<OrderCriterion<Vehicle>>? orderCriteria = null, string[]? includes = null)
    {
        return await _vehicleService.GetPreviousAsync(currentId, orderCriteria, includes);
    }

    /// <summary>
    /// Vehicle writes follow the notify-others pattern, with the argument object broadcast.
    /// </summary>
    public async Task<Vehicle> Vehicle_AddAsync(Vehicle vehicle)
    {
        Vehicle newVehicle = await _vehicleService.AddAsync(vehicle);
        Clients.Others.Vehicle_Created(vehicle);

        return newVehicle;
    }

    public async Task<Vehicle> Vehicle_UpdateAsync(Vehicle vehicle)
    {
        var updatedVehicle = await _vehicleService.UpdateAsync(vehicle);
        Clients.Others.Vehicle_Updated(vehicle);

        return updatedVehicle;
    }

    public async Task<bool> Vehicle_DeleteAsync(Vehicle vehicle)
    {
        var success = await _vehicleService.DeleteAsync(vehicle);
        if (success)
            Clients.Others.Vehicle_Deleted(vehicle);

        return success;
    }

    /// <summary>
    /// Vehicles_Changed carries the created and updated counts, with 0 as the third count.
    /// </summary>
    public async Task<(int, int)> Vehicle_SaveManyAsync(List<Vehicle> vehicles)
    {
        var (created, updated) = await _vehicleService.SaveManyAsync(vehicles);
        Clients.Others.Vehicles_Changed(created, updated, 0);
        return (created, updated);
    }




    /// <summary>
    /// Report file ids are strings, not Guids, and every read takes includeContent instead of
    /// includes. includeContent defaults to false and is forwarded unchanged.
    /// </summary>
    public async Task<List<ReportFile>> ReportFile_GetAllAsync(bool includeContent = false)
    {
        return await _reportFileService.GetAllAsync(includeContent);
    }

    public async Task<List<ReportFile>> ReportFile_GetByTypeIdAsync(string typeId, bool includeContent = false)
    {
        return await _reportFileService.GetByTypeIdAsync(typeId, includeContent);
    }

    public async Task<List<ReportFile>> ReportFile_GetUpdatedSinceAsync(DateTime dateTime, bool includeContent = false)
    {
        return await _reportFileService.GetUpdatedSinceAsync(dateTime, includeContent);
    }

    public async Task<ReportFile?> ReportFile_FindByIdAsync(string id, bool includeContent = false)
    {
        return await _reportFileService.FindByIdAsync(id, includeContent);
    }

    /// <summary>
    /// Like UOM, report file add and update broadcast the object the service returned instead of
    /// the argument.
    /// </summary>
    public async Task<ReportFile> ReportFile_AddAsync(ReportFile reportFile)
    {
        ReportFile newReportFile = await _reportFileService.AddAsync(reportFile);
        Clients.Others.ReportFile_Created(newReportFile);

        return newReportFile;
    }

    public async Task<ReportFile> ReportFile_UpdateAsync(ReportFile reportFile)
    {
        var updatedReportFile = await _reportFileService.UpdateAsync(reportFile);
        Clients.Others.ReportFile_Updated(updatedReportFile);

        return updatedReportFile;
    }

    /// <summary>
    /// Delete broadcasts the argument object, and only after the service reports success.
    /// </summary>
    public async Task<bool> ReportFile_DeleteAsync(ReportFile reportFile)
    {
        var success = await _reportFileService.DeleteAsync(reportFile);
        if (success)
            Clients.Others.ReportFile_Deleted(reportFile);

        return success;
    }




}
