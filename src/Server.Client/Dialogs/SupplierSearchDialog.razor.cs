/*
 * Shows a modal dialog where the user searches suppliers in a server-paged table, picks one row
 * and confirms it as the dialog's result. The render tree puts a MudTable inside a MudDialog and
 * gives it ServerReload as its data source, so each page is fetched from the supplier service
 * using the current search text. Typing in the toolbar field stores that text and tells the
 * captured table reference to reload. Clicking a row sets selectedSupplier through two-way
 * binding, which highlights the row and enables the confirm button. Confirm then closes the
 * cascaded dialog instance with that supplier.
 */
#nullable disable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Dialogs;

public class SupplierSearchDialog : ComponentBase
{
    /// <summary>
    /// Set by the reference capture while the table renders, so OnSearch can only use it after the
    /// first render.
    /// </summary>
    private MudTable<Supplier> table = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Blazor compares sequence numbers between renders to find what changed, so each call site
        // needs a fixed literal rather than a computed one.
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
        builder.AddComponentParameter(2, "ContentStyle", "padding: 0; margin: 0");
        builder.AddAttribute(3, "TitleContent", new RenderFragment(title =>
        {
            title.OpenComponent<MudText>(4);
            title.AddComponentParameter(5, "Align", Align.Center);
            title.AddAttribute(6, "ChildContent", new RenderFragment(text =>
            {
                text.AddMarkupContent(7, "\r\n            Pesquisa Fornecedor\r\n        ");
            }));
            title.CloseComponent();
        }));
        builder.AddAttribute(8, "DialogContent", new RenderFragment(content =>
        {
            content.OpenComponent<MudTable<Supplier>>(9);
            // MudTable calls this delegate on first load, on page changes and on ReloadServerData,
            // passing a TableState whose page index starts at zero.
            content.AddComponentParameter(10, "ServerData", new Func<TableState, CancellationToken, Task<TableData<Supplier>>>(ServerReload));
            content.AddComponentParameter(11, "Dense", true);
            content.AddComponentParameter(12, "Hover", true);
            content.AddComponentParameter(13, "RowsPerPage", 100);
            content.AddComponentParameter(14, "Breakpoint", Breakpoint.None);
            content.AddComponentParameter(15, "RowClass", "cursor-pointer");
            content.AddComponentParameter(16, "RowClassFunc", new Func<Supplier, int, string>(SelectedRowClassFunc));
            content.AddComponentParameter(17, "Class", "scrollTable");
            content.AddComponentParameter(18, "SelectedItem", selectedSupplier);
            // Assigning the field through an EventCallback tied to this component re-renders the
            // dialog, so the row highlight and the confirm button's Disabled flag are evaluated
            // again.
            content.AddComponentParameter(19, "SelectedItemChanged", EventCallback.Factory.Create<Supplier>(this, value => selectedSupplier = value));
            content.AddAttribute(20, "ToolBarContent", new RenderFragment(toolbar =>
            {
                toolbar.OpenComponent<MudTextField<string>>(21);
                toolbar.AddComponentParameter(22, "Placeholder", "Pesquisar");
                toolbar.AddComponentParameter(23, "Adornment", Adornment.Start);
                toolbar.AddComponentParameter(24, "AdornmentIcon", Icons.Material.Filled.Search);
                toolbar.AddComponentParameter(25, "IconSize", Size.Medium);
                toolbar.AddComponentParameter(26, "Class", "mt-0");
                // Every value the text field reports is sent to OnSearch, which starts a server
                // reload.
                toolbar.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, OnSearch));
                toolbar.CloseComponent();
            }));
            content.AddAttribute(27, "HeaderContent", new RenderFragment(header =>
            {
                header.OpenComponent<MudTh>(28);
                header.AddAttribute(29, "ChildContent", new RenderFragment(cell =>
                {
                    cell.AddMarkupContent(30, "Código");
                }));
                header.CloseComponent();
                header.AddMarkupContent(31, "\r\n                ");
                header.OpenComponent<MudTh>(32);
                header.AddAttribute(33, "ChildContent", new RenderFragment(cell =>
                {
                    cell.AddContent(34, "Nome");
                }));
                header.CloseComponent();
            }));
            content.AddAttribute(35, "RowTemplate", new RenderFragment<Supplier>(context => row =>
            {
                row.OpenComponent<MudTd>(36);
                row.AddComponentParameter(37, "DataLabel", "Código");
                row.AddAttribute(38, "ChildContent", new RenderFragment(cell =>
                {
                    cell.AddContent(39, context.Code);
                }));
                row.CloseComponent();
                row.AddMarkupContent(40, "\r\n                ");
                row.OpenComponent<MudTd>(41);
                row.AddComponentParameter(42, "DataLabel", "Nome");
                row.AddAttribute(43, "ChildContent", new RenderFragment(cell =>
                {
                    cell.AddContent(44, context.Name);
                }));
                row.CloseComponent();
            }));
            content.AddAttribute(45, "NoRecordsContent", new RenderFragment(noRecords =>
            {
                noRecords.OpenComponent<MudText>(46);
                noRecords.AddAttribute(47, "ChildContent", new RenderFragment(text =>
                {
                    text.AddContent(48, "No matching records found");
                }));
                noRecords.CloseComponent();
            }));
            content.AddAttribute(49, "LoadingContent", new RenderFragment(loading =>
            {
                loading.OpenComponent<MudText>(50);
                loading.AddAttribute(51, "ChildContent", new RenderFragment(text =>
                {
                    text.AddContent(52, "Loading...");
                }));
                loading.CloseComponent();
            }));
            content.AddAttribute(53, "PagerContent", new RenderFragment(pager =>
            {
                pager.OpenComponent<MudTablePager>(54);
                pager.AddComponentParameter(55, "HideRowsPerPage", true);
                // The pager fills in these placeholders with the current range and the total from
                // TableData.TotalItems.
                pager.AddComponentParameter(56, "InfoFormat", "{first_item}-{last_item} de {all_items}");
                pager.CloseComponent();
            }));
            content.AddComponentReferenceCapture(57, value => table = (MudTable<Supplier>)value);
            content.CloseComponent();
        }));
        builder.AddAttribute(58, "DialogActions", new RenderFragment(actions =>
        {
            actions.OpenComponent<MudButton>(59);
            actions.AddComponentParameter(60, "Color", Color.Primary);
            actions.AddComponentParameter(61, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
            // Worked out at render time, so the button becomes enabled only after a row selection
            // triggers a re-render.
            actions.AddComponentParameter(62, "Disabled", selectedSupplier == null);
            actions.AddAttribute(63, "ChildContent", new RenderFragment(text =>
            {
                text.AddContent(64, "Confirmar");
            }));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
    
    /// <summary>
    /// Supplied by the dialog service that opened this component and needed by Confirm to close it.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; }

    public Supplier selectedSupplier { get; set; }

    /// <summary>
    /// Loads the whole supplier list into suppliers when the component starts; the table itself
    /// gets its rows through ServerReload.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        suppliers = await SupplierService.GetAllAsync();
    }
    
    private async Task<TableData<Supplier>> ServerReload(TableState state, CancellationToken token)
    {
        // The service takes one-based page numbers, so zero-based state.Page is shifted: the
        // second page has Page 1 and asks for page 2 with PageSize 100. Before any typing,
        // searchString is still null and is passed on as null.
        var data = await SupplierService.GetPaginatedAsync(state.Page + 1, state.PageSize, searchString);
        int totalItems = data.TotalItems;

        
        // Copies the returned items into an array so the table gets a fixed set of rows for this
        // page.
        Supplier[] pagedData = data.Items.ToArray();

        return new TableData<Supplier>()
        {
            TotalItems = totalItems,
            Items = pagedData
        };
    }

    private string searchString;

    private Task OnSearch(string text)
    {
        // The text is stored before the reload because ServerReload reads the field rather than
        // taking the text as a parameter.
        searchString = text;
        return table.ReloadServerData();
    }

    private void RowClickEvent(TableRowClickEventArgs<Product> tableRowClickEventArgs)
    {
        
    }
    
    /// <summary>
    /// Adds "selected" next to the fixed "cursor-pointer" class only for the row equal to the
    /// current selection. The comparison uses == on Supplier, which compares references unless the
    /// entity overloads it.
    /// </summary>
    private string SelectedRowClassFunc(Supplier element, int rowNumber)
    {
        if (selectedSupplier != null && selectedSupplier == element)
        {
            return "selected";
        }
        return string.Empty;
    }

    private void Confirm()
    {
        // Stops the dialog from closing with a null result if Confirm runs while nothing is
        // selected.
        if (selectedSupplier == null)
            return;
        
        // An Ok result carries the chosen supplier back to whatever code awaits this dialog's
        // result.
        MudDialog.Close(DialogResult.Ok(selectedSupplier));
    }
    
    /// <summary>
    /// Provides both the full list used at initialization and the paged, filtered queries used by
    /// the table.
    /// </summary>
    [Inject]
    private ISupplierService SupplierService { get; set; }

    /// <summary>
    /// Starts as an empty list so it is not null before OnInitializedAsync has finished.
    /// </summary>
    public List<Supplier> suppliers { get; set; } = new();
}
