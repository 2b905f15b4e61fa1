/*
 * Turns each server notification about an entity into local events on the shared
 * IEntityEventStore. Per-entity handlers call RaiseAsync, which raises the matching created,
 * updated or deleted event and then a list-level EntitiesChangedEvent with one count set to 1. The
 * plural _Changed handlers skip the single-entity event and pass the server's counts straight
 * through. The two print handlers are the only ones that return a value. They resolve the printing
 * service at call time and report success as a bool, so an exception never reaches the caller.
 */
using Shared.Client.Services;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Shared.Client.Hubs
{
    // Receives what the server announces and raises it into this client's entity event store, so the pages that registered handlers refresh;
    // prints through DocumentPrintingService when the server asks this terminal to print.
    public class BaseApiHubClient : IApiHubClient
    {
        /// <summary>
        /// Every handler uses this one store, so events raised here reach whatever handlers other
        /// parts of the client registered on the same store instance.
        /// </summary>
        private readonly IEntityEventStore _entityEventStore;

        /// <summary>
        /// This is the only dependency the constructor takes; the printing service is looked up on
        /// each call instead.
        /// </summary>
        public BaseApiHubClient(IEntityEventStore entityEventStore)
        {
            _entityEventStore = entityEventStore;
        }

        // The single-entity event, then the list-level event, for the lists (e.g. SelectTerminalDialog) that listen for EntitiesChangedEvent<T>.
        private async Task RaiseAsync<T>(EntityChangedEvent<T> evt, int createdCount, int updatedCount, int deletedCount)
        {
            // This is awaited before the list-level event, so the single-entity raise finishes
            // first; if it throws, the list-level event is never raised.
            await _entityEventStore.Raise(evt);
            // The three counts describe one entity: for example, Customer_Deleted passes (0, 0,
            // 1), so a list listener sees deletedCount 1 and the other two as 0.
            await _entityEventStore.Raise(new EntitiesChangedEvent<T>(createdCount, updatedCount, deletedCount));
        }

        /// <summary>
        /// Returns true only after PrintLabels finishes without throwing. Any exception, including
        /// a failure to resolve the service, yields false, so the server sees the outcome as a
        /// bool.
        /// </summary>
        public async Task<bool> Terminal_PrintLabelsAsync(Guid documentId, string printer, string reportId, int numCopies)
        {
            try
            {
                // Resolved through ServiceLocator on each call rather than injected, so the
                // service must be registered by the time a print request arrives.
                var documentPrintingService = ServiceLocator.GetRequiredService<DocumentPrintingService>();
                await documentPrintingService.PrintLabels(documentId, printer, reportId, numCopies);
                return true;
            }
            catch (Exception ex)
            {
                // The exception stops here: only its message goes to the console, and the stack
                // trace is not kept.
                Console.WriteLine($"Terminal_PrintLabelsAsync - {ex.Message}");
                return false;
            }
        }

        // A document printed at another terminal's request is the one that travels with the goods: it carries the QR codes of the documents.
        public async Task<bool> Terminal_PrintDocumentAsync(Guid documentId, string printer, string reportId, int numCopies)
        {
            try
            {
                // Uses the same call-time lookup and the same catch-all as
                // Terminal_PrintLabelsAsync.
                var documentPrintingService = ServiceLocator.GetRequiredService<DocumentPrintingService>();
                await documentPrintingService.PrintDocument(documentId, printer, reportId, numCopies, true);
                return true;
            }
            catch (Exception ex)
            {
                // The method name is part of the message, so the two print paths can be told apart
                // in console output.
                Console.WriteLine($"Terminal_PrintDocumentAsync - {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// A connection change is raised as an ordinary update of the Terminal. Listeners cannot
        /// tell it from Terminal_Updated or Terminal_Disconnected by event type and must read the
        /// terminal's own fields.
        /// </summary>
        public async Task Terminal_Connected(Terminal terminal)
        {
            await RaiseAsync(new EntityUpdatedEvent<Terminal>(terminal), 0, 1, 0);
        }

        /// <summary>
        /// Raises the same events as Terminal_Connected; only the data of the terminal passed in
        /// differs.
        /// </summary>
        public async Task Terminal_Disconnected(Terminal terminal)
        {
            await RaiseAsync(new EntityUpdatedEvent<Terminal>(terminal), 0, 1, 0);
        }

        /// <summary>
        /// Company has only this update handler, raised with counts (0, 1, 0).
        /// </summary>
        public async Task Company_Updated(Company company)
        {
            await RaiseAsync(new EntityUpdatedEvent<Company>(company), 0, 1, 0);
        }

        /// <summary>
        /// Created handlers pass (1, 0, 0), updated handlers (0, 1, 0) and deleted handlers (0, 0,
        /// 1). A new handler for another entity type should keep that pattern so list counts stay
        /// consistent.
        /// </summary>
        public async Task Customer_Created(Customer customer)
        {
            await RaiseAsync(new EntityCreatedEvent<Customer>(customer), 1, 0, 0);
        }

        public async Task Customer_Updated(Customer customer)
        {
            await RaiseAsync(new EntityUpdatedEvent<Customer>(customer), 0, 1, 0);
        }

        public async Task Customer_Deleted(Customer customer)
        {
            await RaiseAsync(new EntityDeletedEvent<Customer>(customer), 0, 0, 1);
        }

        /// <summary>
        /// Batch notification: it goes straight to the store with the server's counts and no
        /// single-entity event, because no one entity is named. For example, (3, 2, 0) reaches list
        /// listeners as three created and two updated.
        /// </summary>
        public async Task Customers_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _entityEventStore.Raise(new EntitiesChangedEvent<Customer>(createdCount, updatedCount, deletedCount));
        }

        public async Task Document_Updated(Document document)
        {
            await RaiseAsync(new EntityUpdatedEvent<Document>(document), 0, 1, 0);
        }

        /// <summary>
        /// Raises EntityCreatedEvent&lt;Document&gt; and then
        /// EntitiesChangedEvent&lt;Document&gt;(1, 0, 0), so listeners that only watch the list
        /// event are still notified.
        /// </summary>
        public async Task Document_Created(Document document)
        {
            await RaiseAsync(new EntityCreatedEvent<Document>(document), 1, 0, 0);
        }

        public async Task Driver_Created(Driver driver)
        {
            await RaiseAsync(new EntityCreatedEvent<Driver>(driver), 1, 0, 0);
        }

        public async Task Driver_Updated(Driver driver)
        {
            await RaiseAsync(new EntityUpdatedEvent<Driver>(driver), 0, 1, 0);
        }

        public async Task Driver_Deleted(Driver driver)
        {
            await RaiseAsync(new EntityDeletedEvent<Driver>(driver), 0, 0, 1);
        }

        /// <summary>
        /// Works like Customers_Changed: the counts pass through unchanged, so whatever values the
        /// server sends reach listeners as they are.
        /// </summary>
        public async Task Drivers_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _entityEventStore.Raise(new EntitiesChangedEvent<Driver>(createdCount, updatedCount, deletedCount));
        }

        public async Task EggGrader_Created(EggGrader eggGrader)
        {
            await RaiseAsync(new EntityCreatedEvent<EggGrader>(eggGrader), 1, 0, 0);
        }

        public async Task EggGrader_Updated(EggGrader eggGrader)
        {
            await RaiseAsync(new EntityUpdatedEvent<EggGrader>(eggGrader), 0, 1, 0);
        }

        public async Task EggGrader_Deleted(EggGrader eggGrader)
        {
            await RaiseAsync(new EntityDeletedEvent<EggGrader>(eggGrader), 0, 0, 1);
        }

        public async Task Employee_Created(Employee employee)
        {
            await RaiseAsync(new EntityCreatedEvent<Employee>(employee), 1, 0, 0);
        }

        public async Task Employee_Updated(Employee employee)
        {
            await RaiseAsync(new EntityUpdatedEvent<Employee>(employee), 0, 1, 0);
        }

        public async Task Employee_Deleted(Employee employee)
        {
            await RaiseAsync(new EntityDeletedEvent<Employee>(employee), 0, 0, 1);
        }

        public async Task Employees_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _entityEventStore.Raise(new EntitiesChangedEvent<Employee>(createdCount, updatedCount, deletedCount));
        }

        public async Task HandlingUnitType_Created(HandlingUnitType handlingUnitType)
        {
            await RaiseAsync(new EntityCreatedEvent<HandlingUnitType>(handlingUnitType), 1, 0, 0);
        }

        public async Task HandlingUnitType_Updated(HandlingUnitType handlingUnitType)
        {
            await RaiseAsync(new EntityUpdatedEvent<HandlingUnitType>(handlingUnitType), 0, 1, 0);
        }

        public async Task HandlingUnitType_Deleted(HandlingUnitType handlingUnitType)
        {
            await RaiseAsync(new EntityDeletedEvent<HandlingUnitType>(handlingUnitType), 0, 0, 1);
        }

        public async Task ProductHandlingUnitTypeMapping_Created(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping)
        {
            await RaiseAsync(new EntityCreatedEvent<ProductHandlingUnitTypeMapping>(productHandlingUnitTypeMapping), 1, 0, 0);
        }

        public async Task ProductHandlingUnitTypeMapping_Updated(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping)
        {
            await RaiseAsync(new EntityUpdatedEvent<ProductHandlingUnitTypeMapping>(productHandlingUnitTypeMapping), 0, 1, 0);
        }

        public async Task ProductHandlingUnitTypeMapping_Deleted(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping)
        {
            await RaiseAsync(new EntityDeletedEvent<ProductHandlingUnitTypeMapping>(productHandlingUnitTypeMapping), 0, 0, 1);
        }

        public async Task Location_Created(Location location)
        {
            await RaiseAsync(new EntityCreatedEvent<Location>(location), 1, 0, 0);
        }

        public async Task Location_Updated(Location location)
        {
            await RaiseAsync(new EntityUpdatedEvent<Location>(location), 0, 1, 0);
        }

        public async Task Location_Deleted(Location location)
        {
            await RaiseAsync(new EntityDeletedEvent<Location>(location), 0, 0, 1);
        }

        public async Task PackSpec_Created(PackSpec packSpec)
        {
            await RaiseAsync(new EntityCreatedEvent<PackSpec>(packSpec), 1, 0, 0);
        }

        public async Task PackSpec_Updated(PackSpec packSpec)
        {
            await RaiseAsync(new EntityUpdatedEvent<PackSpec>(packSpec), 0, 1, 0);
        }

        public async Task PackSpec_Deleted(PackSpec packSpec)
        {
            await RaiseAsync(new EntityDeletedEvent<PackSpec>(packSpec), 0, 0, 1);
        }

        public async Task Product_Created(Product product)
        {
            await RaiseAsync(new EntityCreatedEvent<Product>(product), 1, 0, 0);
        }

        public async Task Product_Updated(Product product)
        {
            await RaiseAsync(new EntityUpdatedEvent<Product>(product), 0, 1, 0);
        }

        public async Task Product_Deleted(Product product)
        {
            await RaiseAsync(new EntityDeletedEvent<Product>(product), 0, 0, 1);
        }

        /// <summary>
        /// Product batch counts from the server arrive here. ProductService.SaveManyAsync raises
        /// its own EntitiesChangedEvent&lt;Product&gt; after a local save, carrying only created
        /// and updated counts.
        /// </summary>
        public async Task Products_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _entityEventStore.Raise(new EntitiesChangedEvent<Product>(createdCount, updatedCount, deletedCount));
        }

        public async Task Series_Created(Series series)
        {
            await RaiseAsync(new EntityCreatedEvent<Series>(series), 1, 0, 0);
        }

        public async Task Series_Updated(Series series)
        {
            await RaiseAsync(new EntityUpdatedEvent<Series>(series), 0, 1, 0);
        }

        public async Task Series_Deleted(Series series)
        {
            await RaiseAsync(new EntityDeletedEvent<Series>(series), 0, 0, 1);
        }

        public async Task Supplier_Created(Supplier supplier)
        {
            await RaiseAsync(new EntityCreatedEvent<Supplier>(supplier), 1, 0, 0);
        }

        public async Task Supplier_Updated(Supplier supplier)
        {
            await RaiseAsync(new EntityUpdatedEvent<Supplier>(supplier), 0, 1, 0);
        }

        public async Task Supplier_Deleted(Supplier supplier)
        {
            await RaiseAsync(new EntityDeletedEvent<Supplier>(supplier), 0, 0, 1);
        }

        public async Task Suppliers_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _entityEventStore.Raise(new EntitiesChangedEvent<Supplier>(createdCount, updatedCount, deletedCount));
        }

        /// <summary>
        /// Created and Deleted are the only Terminal changes listeners can tell apart by type;
        /// updates and connection changes all share EntityUpdatedEvent&lt;Terminal&gt;.
        /// </summary>
        public async Task Terminal_Created(Terminal terminal)
        {
            await RaiseAsync(new EntityCreatedEvent<Terminal>(terminal), 1, 0, 0);
        }

        public async Task Terminal_Updated(Terminal terminal)
        {
            await RaiseAsync(new EntityUpdatedEvent<Terminal>(terminal), 0, 1, 0);
        }

        public async Task Terminal_Deleted(Terminal terminal)
        {
            await RaiseAsync(new EntityDeletedEvent<Terminal>(terminal), 0, 0, 1);
        }

        public async Task TerminalTemplate_Created(TerminalTemplate terminalTemplate)
        {
            await RaiseAsync(new EntityCreatedEvent<TerminalTemplate>(terminalTemplate), 1, 0, 0);
        }

        public async Task TerminalTemplate_Updated(TerminalTemplate terminalTemplate)
        {
            await RaiseAsync(new EntityUpdatedEvent<TerminalTemplate>(terminalTemplate), 0, 1, 0);
        }

        public async Task TerminalTemplate_Deleted(TerminalTemplate terminalTemplate)
        {
            await RaiseAsync(new EntityDeletedEvent<TerminalTemplate>(terminalTemplate), 0, 0, 1);
        }

        public async Task UOM_Created(UOM uom)
        {
            await RaiseAsync(new EntityCreatedEvent<UOM>(uom), 1, 0, 0);
        }

        public async Task UOM_Updated(UOM uom)
        {
            await RaiseAsync(new EntityUpdatedEvent<UOM>(uom), 0, 1, 0);
        }

        public async Task UOM_Deleted(UOM uom)
        {
            await RaiseAsync(new EntityDeletedEvent<UOM>(uom), 0, 0, 1);
        }

        public async Task User_Created(User user)
        {
            await RaiseAsync(new EntityCreatedEvent<User>(user), 1, 0, 0);
        }

        public async Task User_Updated(User user)
        {
            await RaiseAsync(new EntityUpdatedEvent<User>(user), 0, 1, 0);
        }

        public async Task User_Deleted(User user)
        {
            await RaiseAsync(new EntityDeletedEvent<User>(user), 0, 0, 1);
        }

        public async Task Vehicle_Created(Vehicle vehicle)
        {
            await RaiseAsync(new EntityCreatedEvent<Vehicle>(vehicle), 1, 0, 0);
        }

        public async Task Vehicle_Updated(Vehicle vehicle)
        {
            await RaiseAsync(new EntityUpdatedEvent<Vehicle>(vehicle), 0, 1, 0);
        }

        public async Task Vehicle_Deleted(Vehicle vehicle)
        {
            await RaiseAsync(new EntityDeletedEvent<Vehicle>(vehicle), 0, 0, 1);
        }

        public async Task Vehicles_Changed(int createdCount, int updatedCount, int deletedCount)
        {
            await _entityEventStore.Raise(new EntitiesChangedEvent<Vehicle>(createdCount, updatedCount, deletedCount));
        }

        /// <summary>
        /// ReportFileService raises only EntityCreatedEvent&lt;ReportFile&gt; after its own
        /// AddAsync. This path also raises EntitiesChangedEvent&lt;ReportFile&gt;(1, 0, 0).
        /// </summary>
        public async Task ReportFile_Created(ReportFile reportFile)
        {
            await RaiseAsync(new EntityCreatedEvent<ReportFile>(reportFile), 1, 0, 0);
        }

        public async Task ReportFile_Updated(ReportFile reportFile)
        {
            await RaiseAsync(new EntityUpdatedEvent<ReportFile>(reportFile), 0, 1, 0);
        }

        /// <summary>
        /// As in the other Deleted handlers, the whole entity is raised, so a listener has the
        /// removed item's data to find it in its own list.
        /// </summary>
        public async Task ReportFile_Deleted(ReportFile reportFile)
        {
            await RaiseAsync(new EntityDeletedEvent<ReportFile>(reportFile), 0, 0, 1);
        }
    }
}
