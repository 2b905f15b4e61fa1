/*
 * Presents a MudBlazor dialog, built by hand in BuildRenderTree, where the user fills in the
 * header of a Document, with the fields shown depending on its operation type. OnInitializedAsync
 * loads the stocked locations grouped under their parents, plus all drivers and vehicles.
 * RenderFields shows only the sections that type needs, and every select or lookup writes straight
 * into the bound Document. Picking an origin clears the destination and, for transfers and
 * displacements, reloads the destination groups. Confirm is enabled, and closes the dialog with
 * the Document, only when ValidateFields finds every required field for that type set.
 */
namespace Server.Client.Dialogs;

using Shared.Data.Entities;
using Shared.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Shared.Data.Enums;
using Shared.Data.Filters;

public class DocumentHeaderDialog : ComponentBase
{
    /// <summary>
    /// Supplied by the surrounding MudBlazor dialog host; Cancel and Close act through it.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; }

    [Inject]
    private IVehicleService VehicleService { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    /// <summary>
    /// Edited in place by every handler below, so the caller's instance already carries any choices
    /// made, and Cancel does not undo them.
    /// </summary>
    [Parameter]
    public required Document Document { get; set; }

    [Inject]
    private ISupplierService SupplierService { get; set; }

    [Inject]
    private ILocationService LocationService { get; set; }

    [Inject]
    private IDriverService DriverService { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; }


    /// <summary>
    /// Each key is a parent location and its value holds that parent's child locations;
    /// LocationSelect renders the key as a group header and the children as choices.
    /// </summary>
    public Dictionary<Location, List<Location>> OriginLocations { get; set; } = new();

    public Dictionary<Location, List<Location>> DestinationLocations { get; set; } = new();

    public List<Driver> Drivers { get; set; } = new();

    public List<Vehicle> Vehicles { get; set; } = new();


    /// <summary>
    /// Recomputed on every render, so the Confirm button's Disabled state follows the Document
    /// after each change handler runs.
    /// </summary>
    private bool CanConfirm => ValidateFields();

    /// <summary>
    /// Sequence numbers are fixed per call site so Blazor's diff can match frames between renders;
    /// the title, content and action fragments map onto MudDialog's three slots.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
        builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(0);
            title.AddComponentParameter(1, "Align", Align.Center);
            title.CloseComponent();
        }));
        builder.AddAttribute(3, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudGrid>(0);
            content.AddAttribute(1, "ChildContent", (RenderFragment)RenderFields);
            content.CloseComponent();
        }));
        builder.AddAttribute(4, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddComponentParameter(1, "Color", Color.Primary);
            actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Cancelar")));
            actions.CloseComponent();

            actions.AddMarkupContent(4, "\r\n        ");

            actions.OpenComponent<MudButton>(5);
            actions.AddComponentParameter(6, "Color", Color.Primary);
            actions.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
            // Disabled is evaluated at render time; Confirm still checks ValidateFields itself
            // before closing.
            actions.AddComponentParameter(8, "Disabled", !CanConfirm);
            actions.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Confirmar")));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Sections per type: Purchase shows supplier and destination, Sale shows origin and customer,
    /// Transfer shows origin and destination, and Displacement shows origin, destination, driver
    /// and vehicle, matching what ValidateFields requires.
    /// </summary>
    private void RenderFields(RenderTreeBuilder builder)
    {
        var operationType = Document.DocumentType.OperationType;

        if (operationType == OperationType.Purchase)
        {
            // Each section gets its own region sequence, from 0 to 5, so sections keep their
            // identity when others appear or disappear for a different operation type.
            RenderSection(builder, 0, "Fornecedor", LookupField(Document.Supplier?.Name, SearchSupplier));
        }

        if (operationType is OperationType.Sale or OperationType.Transfer or OperationType.Displacement)
        {
            // Origin changes go through OnOriginLocationChanged so the destination list is
            // rebuilt; because the callback is created against this component, it re-renders once
            // the async handler finishes.
            var originChanged = EventCallback.Factory.Create<Location>(this, async location =>
            {
                Document.OriginLocation = location;
                await OnOriginLocationChanged();
            });

            RenderSection(builder, 1, "Armazem Origem", LocationSelect(Document.OriginLocation, originChanged, OriginLocations));
        }

        if (operationType is OperationType.Transfer or OperationType.Displacement or OperationType.Purchase)
        {
            // Choosing a destination only stores it; nothing is reloaded.
            var destinationChanged = EventCallback.Factory.Create<Location>(this, location => Document.DestinationLocation = location);

            RenderSection(builder, 2, "Armazem Destino", LocationSelect(Document.DestinationLocation, destinationChanged, DestinationLocations));
        }

        if (operationType == OperationType.Sale)
        {
            RenderSection(builder, 3, "Cliente", LookupField(Document.Customer?.Name, SearchCustomer));
        }

        if (operationType == OperationType.Displacement)
        {
            // Driver and vehicle options come from the lists loaded once in OnInitializedAsync.
            var driverChanged = EventCallback.Factory.Create<Driver>(this, driver => Document.Driver = driver);
            RenderSection(builder, 4, "Motorista", ItemSelect(Document.Driver, driverChanged, Drivers, d => d.Name));

            var vehicleChanged = EventCallback.Factory.Create<Vehicle>(this, vehicle => Document.Vehicle = vehicle);
            RenderSection(builder, 5, "Viatura", ItemSelect(Document.Vehicle, vehicleChanged, Vehicles, v => v.Model));
        }
    }

    /// <summary>
    /// OpenRegion gives the inner frames their own sequence space, so every section can reuse the
    /// numbers 0 to 3 without clashing.
    /// </summary>
    private static void RenderSection(RenderTreeBuilder builder, int sequence, string label, RenderFragment field)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(0);
            item.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, label)));
            item.CloseComponent();
            item.AddMarkupContent(2, "\r\n                    ");
            item.AddContent(3, field);
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Shows the current name, or nothing when it is null, in a read-only field; clicking the field
    /// runs the given search, and when that search assigns a new value to the Document the
    /// component re-renders with the new name.
    /// </summary>
    private RenderFragment LookupField(string text, Func<Task> onClick) => builder =>
    {
        builder.OpenComponent<MudField>(0);
        builder.AddComponentParameter(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddComponentParameter(2, "readOnly", "true");
        builder.AddComponentParameter(3, "Variant", Variant.Text);
        builder.AddComponentParameter(4, "Adornment", Adornment.End);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(0, "div");
            content.AddAttribute(1, "class", "d-flex justify-space-between cursor-pointer");
            content.OpenElement(2, "span");
            content.AddContent(3, text);
            content.CloseElement();
            content.AddMarkupContent(4, "\r\n                            <i class='fa-sharp fa-light fa-list' style=\"font-size: 22px\"></i>");
            content.CloseElement();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// For groups {A:[A1,A2], B:[B1]} the list reads A, A1, A2, B, B1, where A and B are disabled
    /// items with no Value, so only child locations can be chosen.
    /// </summary>
    private static RenderFragment LocationSelect(Location value, EventCallback<Location> valueChanged, Dictionary<Location, List<Location>> groups) => builder =>
    {
        builder.OpenComponent<MudSelect<Location>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "ValueChanged", valueChanged);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(items =>
        {
            foreach (var (parentLocation, locations) in groups)
            {
                items.OpenComponent<MudSelectItem<Location>>(0);
                items.AddComponentParameter(1, "Disabled", true);
                items.AddComponentParameter(2, "Class", "select-group");
                items.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, parentLocation.Name)));
                items.CloseComponent();

                foreach (var location in locations)
                {
                    items.OpenComponent<MudSelectItem<Location>>(4);
                    items.AddComponentParameter(5, "Value", location);
                    items.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, location.Name)));
                    items.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Generic flat select: each option becomes an item, and display supplies its label text, such
    /// as a driver's Name or a vehicle's Model.
    /// </summary>
    private static RenderFragment ItemSelect<T>(T value, EventCallback<T> valueChanged, IEnumerable<T> options, Func<T, string> display) => builder =>
    {
        builder.OpenComponent<MudSelect<T>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "ValueChanged", valueChanged);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(items =>
        {
            foreach (var option in options)
            {
                items.OpenComponent<MudSelectItem<T>>(0);
                items.AddComponentParameter(1, "Value", option);
                items.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, display(option))));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
    };

    protected override async Task OnInitializedAsync()
    {
        // ORIGIN LOCATIONS
        var originLocations = await LocationService.GetAllAsync(new LocationFilter { HasStock = true }, new[] { "Parent" });

        // Locations without a parent are dropped, and the rest are grouped by parent Id, with the
        // first member's Parent object used as the key; for example, A1 and A2 under A and B1
        // under B give {A:[A1,A2], B:[B1]}.
        OriginLocations = originLocations
            .Where(l => l.Parent != null)
            .GroupBy(l => l.Parent.Id)
            .ToDictionary(
                g => g.First().Parent,
                g => g.ToList()
            );

        // Loaded for every operation type, although only Displacement shows them.
        Drivers = await DriverService.GetAllAsync();
        Vehicles = await VehicleService.GetAllAsync();

        // A purchase has no origin to trigger a destination load, so its destination groups are
        // built here from the same stocked-location query; the other types fill them in when an
        // origin is chosen.
        if (Document.DocumentType.OperationType == OperationType.Purchase)
        {
            // DESTINATION LOCATIONS
            var destinationLocations = await LocationService.GetAllAsync(new LocationFilter { HasStock = true }, new[] { "Parent" });

            DestinationLocations = destinationLocations
                .Where(l => l.Parent != null)
                .GroupBy(l => l.Parent.Id)
                .ToDictionary(
                    g => g.First().Parent,
                    g => g.ToList()
                );
        }
    }

    /// <summary>
    /// Runs after the new origin has been stored in the Document, and rebuilds the destination
    /// choices so they stay consistent with it.
    /// </summary>
    private async Task OnOriginLocationChanged()
    {
        try
        {
            Console.WriteLine("OnOriginLocationChanged - Document.OriginLocation: " + Document.OriginLocation?.Name);

            // Clearing both first means a destination picked under the previous origin can never
            // survive the change; for Sale, which has no destination, the method ends here with
            // the list left empty.
            DestinationLocations = new();
            Document.DestinationLocation = null;

            // When the origin is cleared, the destination stays empty and only a re-render is
            // needed.
            if (Document.OriginLocation == null)
            {
                StateHasChanged();
                return;
            }

            if (Document.DocumentType.OperationType == OperationType.Transfer)
            {

                // Transfer destinations are the stocked siblings of the origin: same ParentId,
                // with the origin itself removed, so origin A1 under A offers only A2.
                var locations = await LocationService.GetAllAsync(new LocationFilter
                {
                    ParentId = Document.OriginLocation.ParentId,
                    HasStock = true
                }, new[] { "Parent" });

                DestinationLocations = locations
                    .Where(l => l.Id != Document.OriginLocation.Id)
                    .GroupBy(l => l.Parent.Id)
                    .ToDictionary(
                        g => g.First().Parent,
                        g => g.ToList()
                    );

                Console.WriteLine($"DestinationLocations.Count: {DestinationLocations.Count}");

                StateHasChanged();
                return;
            }
            if (Document.DocumentType.OperationType == OperationType.Displacement)
            {
                var locations = await LocationService.GetAllAsync(new LocationFilter
                {
                    HasStock = true,
                }, new[] { "Parent" });

                // Displacement destinations are the stocked locations under every other parent, so
                // origin A1 under A offers only the B group.
                DestinationLocations = locations
                    .Where(l => l.Parent != null && l.ParentId != Document.OriginLocation.ParentId)
                    .GroupBy(l => l.Parent.Id)
                    .ToDictionary(
                        g => g.First().Parent,
                        g => g.ToList()
                    );

                Console.WriteLine($"DestinationLocations.Count: {DestinationLocations.Count}");

                StateHasChanged();
                return;
            }
        }
        catch (Exception ex)
        {
            // Any failure from the service or the grouping is shown as a snackbar rather than
            // rethrown, leaving the destination list empty.
            Snackbar.Add("Erro interno : " + ex.Message, Severity.Error, config => { config.SnackbarVariant = Variant.Filled; });
        }
    }

    private async Task SearchSupplier()
    {
        var options = new DialogOptions
        {
            FullScreen = true
        };

        var parameters = new DialogParameters<SupplierSearchDialog>();

        var dialog = await DialogService.ShowAsync<SupplierSearchDialog>(null, parameters, options);

        var result = await dialog.Result;

        // Closing the search without choosing leaves the current supplier unchanged.
        if (result == null || result.Data == null) return;

        if (result.Data is not Supplier supplier) return;

        // The chosen supplier is reloaded by Id together with its SupplierProductTypes and
        // SupplierLayingHouses, and that copy replaces the search result on the Document.
        var supplierDB = await SupplierService.FindByIdAsync(supplier.Id.Value, new[] { "SupplierProductTypes", "SupplierLayingHouses" });

        Document.Supplier = supplierDB;
    }

    private async Task SearchCustomer()
    {
        var options = new DialogOptions
        {
            FullScreen = true
        };

        var parameters = new DialogParameters<CustomerSearchDialog>();

        var dialog = await DialogService.ShowAsync<CustomerSearchDialog>(null, parameters, options);

        var result = await dialog.Result;

        if (result == null || result.Data == null) return;

        if (result.Data is not Customer customer) return;

        // Unlike the supplier, the customer is stored exactly as the search dialog returned it,
        // with no reload.
        Document.Customer = customer;
    }

    void Cancel() => MudDialog.Cancel();

    /// <summary>
    /// Returns true only when every field required for the operation type is set; an operation type
    /// outside the four cases throws, and since CanConfirm calls this method during rendering, that
    /// exception surfaces while the dialog is drawn.
    /// </summary>
    private bool ValidateFields()
    {
        return Document.DocumentType.OperationType switch
        {
            OperationType.Purchase => Document.Supplier is not null 
                                     && Document.DestinationLocation is not null,

            OperationType.Sale => Document.OriginLocation is not null 
                                    && Document.Customer is not null,

            OperationType.Transfer => Document.OriginLocation is not null 
                                        && Document.DestinationLocation is not null,

            OperationType.Displacement => Document.OriginLocation is not null
                                        && Document.DestinationLocation is not null
                                        && Document.Driver is not null
                                        && Document.Vehicle is not null,

            _ => throw new ArgumentOutOfRangeException()
        };
    }

    private void Confirm()
    {
        if (!ValidateFields())
        {
            return;
        }

        // The result carries the same Document instance that was passed in, already filled in by
        // the handlers above.
        MudDialog.Close(DialogResult.Ok(Document));
    }

}
