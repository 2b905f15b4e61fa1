/*
 * Fills a dependency injection container with everything the server needs. Logging goes to
 * Serilog, and only warnings and above pass. It also registers Velopack update support, settings
 * loaded through SettingsManager, an EF Core AppDbContext that picks SQLite or SQL Server from
 * those settings, and the domain's repository and service pairs. Nothing is built here; the
 * factory lambdas run later, when the container first resolves each service. Lifetimes decide
 * sharing: the context is scoped, so transient and scoped services resolved in one scope share one
 * context.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Reporting.Interfaces;
using Reporting.Services;
using Serilog;
using Server.BackgroundServices;
using Server.Configuration;
using Server.Services;
using Shared.Data.DbContexts;
using Shared.DB.Interfaces;
using Shared.DB.Repositories;
using Shared.DB.Services;
using Shared.Events.Interfaces;
using Shared.Events.Services;
using Shared.Interfaces;
using Shared.Services;

namespace Server.Infrastructure
{
    public static class ServiceConfiguration
    {
        /// <summary>
        /// Must run before the service provider is built. Calling it twice adds each registration
        /// again, and a single resolution then returns the last one added.
        /// </summary>
        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddLogging(loggingBuilder =>
            {
                // No logger is passed here, so the provider writes to Serilog's static logger,
                // which must be set up before anything logs. With dispose set to true, that logger
                // is flushed and closed when the provider is disposed.
                loggingBuilder.AddSerilog(dispose: true);
                // Applies to every category, so EF Core's Information-level SQL command logs are
                // dropped too.
                loggingBuilder.SetMinimumLevel(LogLevel.Warning);
            });

            // Registered by its concrete type, so consumers must ask for VelopackService itself;
            // one instance is shared by all of them.
            services.AddSingleton<VelopackService, VelopackService>();

            // The factory runs once, on first resolution, and every later consumer gets that same
            // AppHelperService.
            services.AddSingleton<IAppHelperService>(serviceProvider =>
            {
                var velopackLocator = Velopack.Locators.VelopackLocator.CreateDefaultForPlatform();
                // A null installed version means the app is not running from a Velopack install,
                // for example when started straight from a build output.
                var isInstalled = velopackLocator.CurrentlyInstalledVersion != null;
                // Converts Velopack's version to a NuGet SemanticVersion by formatting it as a
                // full string and parsing it back. When the app is not installed, the version is
                // passed as null.
                var version = isInstalled ? NuGet.Versioning.SemanticVersion.Parse(velopackLocator.CurrentlyInstalledVersion.ToFullString()) : null;

                return new AppHelperService(Shared.Common.Enums.ApplicationType.Server, isInstalled, version);
            });

            services.AddTransient<UpdateDownloaderService>();
            // The host starts this at startup. Hosted services live as long as the host, so any
            // transient they take in their constructor lives that long too.
            services.AddHostedService<UpdateDownloadBackgroundService>();
            services.AddSingleton<SettingsManager>();
            // Transient, so every resolution calls LoadSettings again; the container keeps no
            // single settings instance.
            services.AddTransient(serviceProvider =>
            {
                SettingsManager settingsManager = serviceProvider.GetRequiredService<SettingsManager>();

                return settingsManager.LoadSettings();
            });

            // By default the options are scoped, so this lambda runs for each new scope. Each
            // context therefore reads the current settings when it picks a provider and connection
            // string.
            services.AddDbContext<AppDbContext>((serviceProvider, options) =>
            {
                var appHelperService = serviceProvider.GetRequiredService<IAppHelperService>();
                var appSettings = serviceProvider.GetRequiredService<AppSettings>();

                // Any provider value other than Sqlite falls through to SQL Server.
                if (appSettings.Database.DatabaseProvider == DatabaseProvider.Sqlite)
                {
                    // The SQLite connection string is built from the app's permanent data
                    // directory, which ties the database file's location to that folder.
                    options.UseSqlite(appSettings.Database.Sqlite.GetConnectionString(appHelperService.PermanentDataDirectory), b =>
                    {
                        // Migrations for each provider live in their own assembly, so each
                        // provider keeps its own migration history. This name must match the
                        // assembly that holds the SQLite migrations.
                        b.MigrationsAssembly("Migrations.Sqlite");
                        // Queries that include collections run as one SQL statement per collection
                        // rather than one large join. This avoids repeating parent rows, but
                        // without a transaction the statements can see data from different
                        // moments.
                        b.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery);
                    });

                    // Returning here stops the SQL Server branch from also configuring the same
                    // options; only one provider may be set on a context.
                    return;
                }

                options.UseSqlServer(appSettings.Database.SqlServer.GetConnectionString(), sqlServerOptions => 
                { 
                    // Points SQL Server at its own migrations assembly, kept apart from the SQLite
                    // one.
                    sqlServerOptions.MigrationsAssembly("Migrations.SqlServer");
                    sqlServerOptions.UseQuerySplittingBehavior(QuerySplittingBehavior.SplitQuery);
                });
            });

            // A singleton, so one event store is shared across all scopes and by every service
            // that depends on it.
            services.AddSingleton<IEntityEventStore, EntityEventStore>();
            // Most repositories are transient, so each consumer gets its own instance. They still
            // share the scope's single AppDbContext.
            services.AddTransient<IActivityStatusRepository, DBActivityStatusRepository>();
            services.AddTransient<IActivityStatusService, ActivityStatusService>();
            services.AddTransient<IAuthService, AuthService>();
            services.AddTransient<IBOMRepository, DBBOMRepository>();
            services.AddTransient<IBOMService, BOMService>();
            services.AddTransient<IBOMLineRepository, DBBOMLineRepository>();
            services.AddTransient<ICompanyRepository, DBCompanyRepository>();
            // Registered only by concrete type, so it must be injected as CompanyService, not
            // through an interface.
            services.AddTransient<CompanyService>();
            services.AddTransient<ICountryRepository, DBCountryRepository>();
            services.AddTransient<CountryService>();
            services.AddTransient<ICustomerRepository, DBCustomerRepository>();
            services.AddTransient<ICustomerService, CustomerService>();
            services.AddTransient<IDocumentRepository, DBDocumentRepository>();
            services.AddTransient<IDocumentService, DocumentService>();
            services.AddTransient<IDocumentLineRepository, DBDocumentLineRepository>();
            services.AddTransient<IDocumentLineService, DocumentLineService>();
            services.AddTransient<IDocumentLineAllocationRepository, DBDocumentLineAllocationRepository>();
            services.AddTransient<IDocumentLineAllocationService, DocumentLineAllocationService>();
            services.AddTransient<IDocumentStatusRepository, DBDocumentStatusRepository>();
            services.AddTransient<IDocumentStatusService, DocumentStatusService>();
            services.AddTransient<IDocumentTypeRepository, DBDocumentTypeRepository>();
            services.AddTransient<IDocumentTypeService, DocumentTypeService>();
            services.AddTransient<IDocumentTypeDocumentStatusMappingRepository, DBDocumentTypeDocumentStatusMappingRepository>();
            services.AddTransient<IDocumentTypeDocumentStatusMappingService, DocumentTypeDocumentStatusMappingService>();
            services.AddTransient<IDriverRepository, DBDriverRepository>();
            services.AddTransient<IDriverService, DriverService>();
            services.AddTransient<IEggGraderProductionSystemMappingRepository, DBEggGraderProductionSystemMappingRepository>();
            services.AddTransient<IEggGraderProductionSystemMappingService, EggGraderProductionSystemMappingService>();
            services.AddTransient<IEggGraderRepository, DBEggGraderRepository>();
            services.AddTransient<IEggGraderService, EggGraderService>();
            services.AddTransient<IEggGraderTypeRepository, DBEggGraderTypeRepository>();
            services.AddTransient<IEggGraderTypeService, EggGraderTypeService>();
            services.AddTransient<IEggGradeRepository, DBEggGradeRepository>();
            // Scoped services like this must be resolved inside a scope. A singleton or hosted
            // service that needs one has to create a scope first.
            services.AddScoped<EggGradeService>();
            services.AddTransient<IEggSizeRepository, DBEggSizeRepository>();
            services.AddScoped<EggSizeService>();
            services.AddTransient<IEggProductionSystemRepository, DBEggProductionSystemRepository>();
            services.AddTransient<IEggProductionSystemService, EggProductionSystemService>();
            services.AddTransient<IEmployeeRepository, DBEmployeeRepository>();
            services.AddTransient<IEmployeeService, EmployeeService>();
            services.AddTransient<IInventoryRepository, DBInventoryRepository>();
            services.AddTransient<IInventoryService, InventoryService>();
            services.AddTransient<ILocationRepository, DBLocationRepository>();
            services.AddScoped<ILocationService, LocationService>();
            services.AddTransient<ILocationTypeRepository, DBLocationTypeRepository>();
            services.AddTransient<ILocationTypeService, LocationTypeService>();
            services.AddTransient<ILotRepository, DBLotRepository>();
            services.AddScoped<ILotService, LotService>();
            services.AddTransient<ILotTypeRepository, DBLotTypeRepository>();
            services.AddScoped<ILotTypeService, LotTypeService>();
            services.AddTransient<IHandlingUnitRepository, DBHandlingUnitRepository>();
            services.AddTransient<IHandlingUnitService, HandlingUnitService>();
            services.AddTransient<IHandlingUnitTypeRepository, DBHandlingUnitTypeRepository>();
            services.AddScoped<IHandlingUnitTypeService, HandlingUnitTypeService>();
            services.AddTransient<IPackagingMaterialService, PackagingMaterialService>();
            services.AddTransient<IPackagingMaterialAllocationRepository, DBPackagingMaterialAllocationRepository>();
            services.AddTransient<IPackSpecLevelRepository, DBPackSpecLevelRepository>();
            services.AddTransient<IPackSpecLevelService, PackSpecLevelService>();
            services.AddTransient<IPackSpecMaterialRepository, DBPackSpecMaterialRepository>();
            services.AddScoped<IPackSpecMaterialService, PackSpecMaterialService>();
            services.AddTransient<IPackSpecProductRepository, DBPackSpecProductRepository>();
            services.AddScoped<IPackSpecProductService, PackSpecProductService>();
            services.AddTransient<IPackSpecRepository, DBPackSpecRepository>();
            services.AddScoped<IPackSpecService, PackSpecService>();
            services.AddTransient<IProductHandlingUnitTypeMappingRepository, DBProductHandlingUnitTypeMappingRepository>();
            services.AddScoped<IProductHandlingUnitTypeMappingService, ProductHandlingUnitTypeMappingService>();
            services.AddTransient<IProductCategoryRepository, DBProductCategoryRepository>();
            services.AddScoped<ProductCategoryService>();
            services.AddTransient<IProductEggSizeMappingRepository, DBProductEggSizeMappingRepository>();
            services.AddTransient<IProductEggSizeMappingService, ProductEggSizeMappingService>();
            services.AddTransient<IProductRepository, DBProductRepository>();
            services.AddScoped<IProductService, ProductService>();
            services.AddTransient<IProductTypeRepository, DBProductTypeRepository>();
            services.AddTransient<IProductTypeService, ProductTypeService>();
            services.AddTransient<IProductSupplierRepository, DBProductSupplierRepository>();
            services.AddTransient<IProductionStateRepository, DBProductionStateRepository>();
            services.AddTransient<IProductionStateService, ProductionStateService>();
            services.AddTransient<ISeriesRepository, DBSeriesRepository>();
            services.AddScoped<ISeriesService, SeriesService>();
            services.AddTransient<IStockTrackingTypeRepository, DBStockTrackingTypeRepository>();
            services.AddScoped<IStockTrackingTypeService, StockTrackingTypeService>();
            services.AddTransient<ISupplierRepository, DBSupplierRepository>();
            services.AddScoped<ISupplierService, SupplierService>();
            // These two repositories are scoped, not transient, so every consumer within a scope
            // shares one instance of each.
            services.AddScoped<ISupplierLayingHouseRepository, DBSupplierLayingHouseRepository>();
            services.AddScoped<ISupplierProductTypeRepository, DBSupplierProductTypeRepository>();
            services.AddTransient<ITerminalRepository, DBTerminalRepository>();
            services.AddTransient<ITerminalService, TerminalService>();
            services.AddTransient<ITerminalScreenRepository, DBTerminalScreenRepository>();
            services.AddTransient<ITerminalScreenService, TerminalScreenService>();
            services.AddTransient<ITerminalStateRepository, DBTerminalStateRepository>();
            services.AddTransient<ITerminalStateService, TerminalStateService>();
            services.AddTransient<ITerminalTemplateRepository, DBTerminalTemplateRepository>();
            services.AddTransient<ITerminalTemplateService, TerminalTemplateService>();
            services.AddTransient<ITerminalTemplateScreenRepository, DBTerminalTemplateScreenRepository>();
            services.AddScoped<TerminalTemplateScreenService>();
            services.AddTransient<ITerminalTypeRepository, DBTerminalTypeRepository>();
            services.AddTransient<ITerminalTypeService, TerminalTypeService>();
            services.AddTransient<ITerminalPrinterRepository, DBTerminalPrinterRepository>();
            services.AddTransient<ITerminalPrinterService, TerminalPrinterService>();
            services.AddTransient<IUOMRepository, DBUOMRepository>();
            services.AddScoped<IUOMService, UOMService>();
            services.AddTransient<IUOMCategoryRepository, DBUOMCategoryRepository>();
            services.AddScoped<UOMCategoryService>();
            services.AddTransient<IUserRepository, DBUserRepository>();
            services.AddTransient<IUserService, UserService>();
            services.AddTransient<IVehicleRepository, DBVehicleRepository>();
            services.AddScoped<IVehicleService, VehicleService>();
            // Report files are handled by the local implementation behind IReportFileService, one
            // instance per scope.
            services.AddScoped<IReportFileService, LocalReportFileService>();
            // Resolved by concrete type and scoped, like the other reporting registration above.
            services.AddScoped<ReportTypeService>();
        }
    }
}
