/*
 * Notification methods for entity changes: per-entity Created, Updated and Deleted calls that
 * carry the entity, plural Changed calls that carry only three counts, and terminal connect and
 * disconnect calls; it extends ITerminalApiHubClient.
 */
using Shared.Data.Entities;

namespace Shared.Interfaces
{
	public interface IApiHubClient : ITerminalApiHubClient
	{
		/// <summary>
		/// Connection notices take the same Terminal type as Terminal_Created and its siblings.
		/// </summary>
		Task Terminal_Connected(Terminal terminal);
		Task Terminal_Disconnected(Terminal terminal);
		/// <summary>
		/// Company has only an Updated notice, with no created or deleted counterpart.
		/// </summary>
		Task Company_Updated(Company company);
		Task Customer_Created(Customer customer);
		Task Customer_Updated(Customer customer);
		Task Customer_Deleted(Customer customer);
		/// <summary>
		/// Count-only form matching EntitiesChangedEvent's three counts; receivers get no entity
		/// data, only how many rows changed.
		/// </summary>
		Task Customers_Changed(int createdCount, int updatedCount, int deletedCount);
		/// <summary>
		/// Document has Updated and Created notices but no Deleted one.
		/// </summary>
		Task Document_Updated(Document document);
		Task Document_Created(Document document);
		Task Driver_Created(Driver driver);
		Task Driver_Updated(Driver driver);
		Task Driver_Deleted(Driver driver);
		Task Drivers_Changed(int createdCount, int updatedCount, int deletedCount);
		/// <summary>
		/// EggGrader has no plural Changed notice, unlike Customer, Driver, Employee, Product,
		/// Supplier and Vehicle.
		/// </summary>
		Task EggGrader_Created(EggGrader eggGrader);
		Task EggGrader_Updated(EggGrader eggGrader);
		Task EggGrader_Deleted(EggGrader eggGrader);
		Task Employee_Created(Employee employee);
		Task Employee_Updated(Employee employee);
		Task Employee_Deleted(Employee employee);
		Task Employees_Changed(int createdCount, int updatedCount, int deletedCount);
		Task HandlingUnitType_Created(HandlingUnitType handlingUnitType);
		Task HandlingUnitType_Updated(HandlingUnitType handlingUnitType);
		Task HandlingUnitType_Deleted(HandlingUnitType handlingUnitType);
		/// <summary>
		/// These notices carry the whole mapping, including its Quantity and UOM id.
		/// </summary>
		Task ProductHandlingUnitTypeMapping_Created(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping);
		Task ProductHandlingUnitTypeMapping_Updated(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping);
		Task ProductHandlingUnitTypeMapping_Deleted(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping);
		Task Location_Created(Location location);
		Task Location_Updated(Location location);
		Task Location_Deleted(Location location);
		Task PackSpec_Created(PackSpec packSpec);
		Task PackSpec_Updated(PackSpec packSpec);
		Task PackSpec_Deleted(PackSpec packSpec);
		Task Product_Created(Product product);
		Task Product_Updated(Product product);
		Task Product_Deleted(Product product);
		Task Products_Changed(int createdCount, int updatedCount, int deletedCount);
		Task Series_Created(Series series);
		Task Series_Updated(Series series);
		Task Series_Deleted(Series series);
		Task Supplier_Created(Supplier supplier);
		Task Supplier_Updated(Supplier supplier);
		Task Supplier_Deleted(Supplier supplier);
		Task Suppliers_Changed(int createdCount, int updatedCount, int deletedCount);
		Task Terminal_Created(Terminal terminal);
		Task Terminal_Updated(Terminal terminal);
		Task Terminal_Deleted(Terminal terminal);
		Task TerminalTemplate_Created(TerminalTemplate terminalTemplate);
		Task TerminalTemplate_Updated(TerminalTemplate terminalTemplate);
		Task TerminalTemplate_Deleted(TerminalTemplate terminalTemplate);
		Task UOM_Created(UOM uom);
		Task UOM_Updated(UOM uom);
		Task UOM_Deleted(UOM uom);
		Task User_Created(User user);
		Task User_Updated(User user);
		Task User_Deleted(User user);
		Task Vehicle_Created(Vehicle vehicle);
		Task Vehicle_Updated(Vehicle vehicle);
		Task Vehicle_Deleted(Vehicle vehicle);
		Task Vehicles_Changed(int createdCount, int updatedCount, int deletedCount);
		/// <summary>
		/// ReportFile is not a BaseDBEntity, so these notices carry a string-keyed record.
		/// </summary>
		Task ReportFile_Created(ReportFile reportFile);
		Task ReportFile_Updated(ReportFile reportFile);
		Task ReportFile_Deleted(ReportFile reportFile);
	}
}
