/*
 * Wires one client program into its own ServiceProvider, registering singletons for the event
 * store, ApiClient, the hub client, the entity services and printing. The ReportManager writes
 * prints into a new temp folder. StartAsync builds the client, points the static ServiceLocator at
 * it, initialises ApiClient and connects unless told not to. Prints reads what each printer
 * received, and DisposeAsync disconnects, disposes the services and deletes the folder. Since
 * ServiceLocator is static, the client started last is the one it serves.
 */
using Microsoft.Extensions.DependencyInjection;
using Reporting.Interfaces;
using Reporting.Services;
using Shared.Client.Hubs;
using Shared.Client.Interfaces;
using Shared.Client.Network;
using Shared.Client.Services;
using Shared.DI.Infrastructure;
using Shared.Events.Interfaces;
using Shared.Events.Services;
using Shared.Interfaces;

namespace Tests.Client
{
	// One client program connected to the Server under test, its services wired as a client program wires them,
	// printing through the report engine's stand-in into a temp folder.
	public sealed class TestClient : IAsyncDisposable
	{
		public ServiceProvider Services { get; }

		/// <summary>
		/// Each access resolves the same singleton from Services.
		/// </summary>
		public IApiClient ApiClient => Get<IApiClient>();

		public IEntityEventStore Events => Get<IEntityEventStore>();

		/// <summary>
		/// The folder is created when the instance is made, before the constructor body runs, so
		/// the ReportManager registration can use its path.
		/// </summary>
		public string PrintDirectory { get; } = Directory.CreateTempSubdirectory("client-prints-").FullName;

		private TestClient()
		{
			var services = new ServiceCollection();
			services.AddSingleton<IEntityEventStore, EntityEventStore>();
			services.AddSingleton<IApiClient, ApiClient>();
			services.AddSingleton<IApiHubClient, BaseApiHubClient>();
			services.AddSingleton<ICompanyService, CompanyService>();
			services.AddSingleton<ICustomerService, CustomerService>();
			services.AddSingleton<IDriverService, DriverService>();
			services.AddSingleton<IEmployeeService, EmployeeService>();
			services.AddSingleton<IHandlingUnitTypeService, HandlingUnitTypeService>();
			services.AddSingleton<IDocumentService, DocumentService>();
			services.AddSingleton<IDocumentTypeService, DocumentTypeService>();
			services.AddSingleton<IDocumentStatusService, DocumentStatusService>();
			services.AddSingleton<ILocationService, LocationService>();
			services.AddSingleton<ILotTypeService, LotTypeService>();
			services.AddSingleton<IPackSpecProductService, PackSpecProductService>();
			services.AddSingleton<IProductService, ProductService>();
			services.AddSingleton<ISeriesService, SeriesService>();
			services.AddSingleton<ISupplierService, SupplierService>();
			services.AddSingleton<ITerminalService, TerminalService>();
			services.AddSingleton<ITerminalPrinterService, TerminalPrinterService>();
			services.AddSingleton<IUOMService, UOMService>();
			services.AddSingleton<IVehicleService, VehicleService>();
			services.AddSingleton<IReportFileService, ReportFileService>();
			services.AddSingleton<DocumentPrintingService>();
			services.AddSingleton<IReportManager>(new ReportManager(PrintDirectory));
			Services = services.BuildServiceProvider();
		}

		public T Get<T>() where T : notnull => Services.GetRequiredService<T>();

		// ApiClient and the print callbacks find their services through the static ServiceLocator: point it at this client.
		public void UseServiceLocator() => ServiceLocator.ServiceProvider = Services;

		/// <summary>
		/// A null terminalId starts a plain client, and connect set to false leaves it initialised
		/// but not connected.
		/// </summary>
		public static async Task<TestClient> StartAsync(int port, Guid? terminalId = null, bool connect = true)
		{
			var client = new TestClient();
			client.UseServiceLocator();
			await client.ApiClient.InitAsync("127.0.0.1", port, terminalId);
			if (connect)
				await client.ApiClient.ConnectAsync();
			return client;
		}

		public string[] Prints(string printer)
		{
			// Each printer name has its own subfolder; if the subfolder is missing, nothing was
			// printed and the result is empty.
			var folder = Path.Combine(PrintDirectory, printer);
			// Files are sorted by path before reading, so prints come back in a fixed order.
			return Directory.Exists(folder) ? Directory.GetFiles(folder).Order().Select(File.ReadAllText).ToArray() : [];
		}

		public async ValueTask DisposeAsync()
		{
			// The client disconnects only when connected, and it does so before its services are
			// disposed.
			if (ApiClient.IsConnected)
				await ApiClient.DisconnectAsync();
			await Services.DisposeAsync();
			// The print folder is removed last, with everything in it.
			Directory.Delete(PrintDirectory, true);
		}
	}
}
