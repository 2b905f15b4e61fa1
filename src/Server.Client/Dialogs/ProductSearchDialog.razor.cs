/*
 * A MudBlazor dialog, built in code rather than markup, in which the user searches a server-paged
 * product table and returns one chosen product. The table fetches every page through ServerReload,
 * which asks the product service for a one-based page, passing the current search text and the
 * ProductFilter parameter. Typing in the toolbar field stores the text in searchString and tells
 * the captured table reference to reload, so searchString is state shared between OnSearch and
 * ServerReload. Clicking a row sets selectedProduct, which highlights that row and enables the
 * confirm button. Confirm then closes the dialog with that product, while Cancel closes it as
 * cancelled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using Server.Client.Services;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

namespace Server.Client.Dialogs
{
    public class ProductSearchDialog : ComponentBase
    {
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }

        [Inject]
        private IProductService ProductService { get; set; }

        private List<Product> products { get; set; } = new();

        /// <summary>
        /// Assigned by the reference capture in BuildProductTable once the table renders, so
        /// OnSearch can only reload after the first render.
        /// </summary>
        private MudTable<Product> table;

        /// <summary>
        /// Null until the user types; passed unchanged to every page request, so clearing the field
        /// makes later requests use an empty search.
        /// </summary>
        private string searchString;

        /// <summary>
        /// Set by whoever opens the dialog and forwarded with every page request; it is not checked
        /// for null here.
        /// </summary>
        [Parameter]
        public ProductFilter ProductFilter { get; set; }

        /// <summary>
        /// Sequence numbers are constants per builder so the renderer can match frames between
        /// renders; changing them or reusing one within the same builder breaks diffing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
            builder.AddComponentParameter(2, "ContentStyle", "padding: 0; margin: 0");
            builder.AddComponentParameter(3, "TitleContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudText>(0);
                title.AddComponentParameter(1, "Align", Align.Center);
                title.AddComponentParameter(2, "ChildContent", TextContent("Pesquisa Produto"));
                title.CloseComponent();
            }));
            builder.AddComponentParameter(4, "DialogContent", (RenderFragment)BuildProductTable);
            builder.AddComponentParameter(5, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(0);
                actions.AddComponentParameter(1, "Color", Color.Primary);
                actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddComponentParameter(3, "ChildContent", TextContent("Cancelar"));
                actions.CloseComponent();

                actions.OpenComponent<MudButton>(4);
                actions.AddComponentParameter(5, "Color", Color.Primary);
                actions.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
                // Recomputed on each render, so the button becomes enabled once a row click sets
                // selectedProduct and the component re-renders.
                actions.AddComponentParameter(7, "Disabled", selectedProduct == null);
                actions.AddComponentParameter(8, "ChildContent", TextContent("Confirmar"));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildProductTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<Product>>(0);
            // MudTable calls this delegate for the first load, on each page change and whenever
            // ReloadServerData is called.
            builder.AddComponentParameter(1, "ServerData", new Func<TableState, CancellationToken, Task<TableData<Product>>>(ServerReload));
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddComponentParameter(3, "Hover", true);
            // Fixed at 100 because the pager below hides the rows-per-page selector.
            builder.AddComponentParameter(4, "RowsPerPage", 100);
            builder.AddComponentParameter(5, "Breakpoint", Breakpoint.None);
            builder.AddComponentParameter(6, "RowClass", "cursor-pointer");
            builder.AddComponentParameter(7, "RowClassFunc", new Func<Product, int, string>(SelectedRowClassFunc));
            builder.AddComponentParameter(8, "Class", "scrollTable");
            builder.AddComponentParameter(9, "SelectedItem", selectedProduct);
            // Receiver is this, so a row click re-renders the dialog, updating both the row
            // highlight and the confirm button.
            builder.AddComponentParameter(10, "SelectedItemChanged", EventCallback.Factory.Create<Product>(this, value => { selectedProduct = value; }));
            builder.AddComponentParameter(11, "ToolBarContent", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<MudTextField<string>>(0);
                toolbar.AddComponentParameter(1, "Placeholder", "Pesquisar");
                toolbar.AddComponentParameter(2, "Adornment", Adornment.Start);
                toolbar.AddComponentParameter(3, "AdornmentIcon", Icons.Material.Filled.Search);
                toolbar.AddComponentParameter(4, "IconSize", Size.Medium);
                toolbar.AddComponentParameter(5, "Class", "mt-0");
                // Only ValueChanged is bound, without a Value, so the field keeps its own text and
                // each reported value triggers a search reload.
                toolbar.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, OnSearch));
                toolbar.CloseComponent();
            }));
            builder.AddComponentParameter(12, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTh>(0);
                header.AddComponentParameter(1, "ChildContent", TextContent("Referência"));
                header.CloseComponent();

                header.OpenComponent<MudTh>(2);
                header.AddComponentParameter(3, "ChildContent", TextContent("Nome"));
                header.CloseComponent();
            }));
            // Curried fragment: MudTable supplies each Product and gets back the cells showing its
            // Reference and Name.
            builder.AddComponentParameter(13, "RowTemplate", (RenderFragment<Product>)(product => row =>
            {
                row.OpenComponent<MudTd>(0);
                row.AddComponentParameter(1, "DataLabel", "Referencia");
                row.AddComponentParameter(2, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, product.Reference)));
                row.CloseComponent();

                row.OpenComponent<MudTd>(3);
                row.AddComponentParameter(4, "DataLabel", "Nome");
                row.AddComponentParameter(5, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, product.Name)));
                row.CloseComponent();
            }));
            builder.AddComponentParameter(14, "NoRecordsContent", (RenderFragment)(empty =>
            {
                empty.OpenComponent<MudText>(0);
                empty.AddComponentParameter(1, "ChildContent", TextContent("No matching records found"));
                empty.CloseComponent();
            }));
            builder.AddComponentParameter(15, "LoadingContent", (RenderFragment)(loading =>
            {
                loading.OpenComponent<MudText>(0);
                loading.AddComponentParameter(1, "ChildContent", TextContent("Loading..."));
                loading.CloseComponent();
            }));
            builder.AddComponentParameter(16, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(0);
                pager.AddComponentParameter(1, "HideRowsPerPage", true);
                // MudTablePager fills the placeholders; for example, page 2 with 100 rows per page
                // and 250 items shows "101-200 de 250".
                pager.AddComponentParameter(2, "InfoFormat", "{first_item}-{last_item} de {all_items}");
                pager.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(17, value => table = (MudTable<Product>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps a fixed string as a RenderFragment so text can be passed as a ChildContent
        /// parameter.
        /// </summary>
        private static RenderFragment TextContent(string text)
        {
            return builder => builder.AddContent(0, text);
        }

        protected override async Task OnInitializedAsync()
        {            
        }



        private async Task<TableData<Product>> ServerReload(TableState state, CancellationToken token)
        {            
            // MudTable pages are zero-based while the service takes one-based pages; for example,
            // the second page has state.Page 1, so page 2 of size 100 is requested.
            var paginatedProducts = await ProductService.GetPaginatedAsync(state.Page + 1, state.PageSize, searchString, ProductFilter);
            // TotalItems lets the pager work out the page count and the "de" total, independently
            // of how many items this page holds.
            var totalItems = paginatedProducts.TotalItems;
            var toDisplayProducts = paginatedProducts.Items.ToArray();
            return new TableData<Product>() { TotalItems = totalItems, Items = toDisplayProducts };
        }



        private Task OnSearch(string text)
        {
            searchString = text;
            // Setting searchString before the reload matters, because ServerReload reads the field
            // when MudTable calls it.
            return table.ReloadServerData();
        }

        private void RowClickEvent(TableRowClickEventArgs<Product> tableRowClickEventArgs)
        {
           
        }
        

        Product selectedProduct { get; set; }

        /// <summary>
        /// Returns "selected" only for the row whose item equals selectedProduct under the ==
        /// operator, and an empty string otherwise; rowNumber is not consulted.
        /// </summary>
        private string SelectedRowClassFunc(Product element, int rowNumber)
        {
            if (selectedProduct != null && selectedProduct == element)
            {
                return "selected";
            }
            else
            {

                return string.Empty;
            }
        }

        void Cancel()
        {
            MudDialog.Cancel();
        }

        void Confirm()
        {
            // The button is already disabled when nothing is selected; this guard also stops
            // Confirm from closing with a null result.
            if (selectedProduct == null)
            {
                return;
            }
            MudDialog.Close(DialogResult.Ok(selectedProduct));
        }
    }
}
