/*
 * A MudBlazor dialog that lists stock levels for one product at one location and returns the row
 * the user picks. The render tree builds a MudTable whose ServerData callback fetches every stock
 * level matching InventoryFilter on each reload, filters them in memory by the search text against
 * lot code or handling-unit label, then cuts out the requested page. Typing in the toolbar field
 * stores the text and asks the captured table reference to reload. The table's selection feeds
 * selectedStockLevel, which highlights the row and enables Confirm. Confirm closes the dialog with
 * that StockLevel as the result; Cancel, or a filter lacking product or location, cancels the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Interfaces;

namespace Server.Client.Dialogs
{
    /// <summary>
    /// The markup is built in code through RenderTreeBuilder. Each sequence number is a fixed
    /// constant per call site so the renderer can match frames between renders.
    /// </summary>
    public class StockLevelSearchDialog : ComponentBase
    {
        [CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = default!;

        [Inject] private IInventoryService InventoryService { get; set; } = default!;

        /// <summary>
        /// Must carry both ProductId and LocationId, or OnInitialized cancels the dialog at once.
        /// It is passed unchanged to every GetStockLevelsAsync call.
        /// </summary>
        [Parameter]
        public required InventoryFilter InventoryFilter { get; set; }

        
        public List<StockLevel>? items { get; set; } = new();

        /// <summary>
        /// Null until the table reports a selection. It drives both the row highlight and whether
        /// Confirm is enabled.
        /// </summary>
        public StockLevel? selectedStockLevel { get; set; }

        /// <summary>
        /// Filled by the reference capture after the table first renders. OnSearch relies on it to
        /// trigger a reload.
        /// </summary>
        private MudTable<StockLevel> table = default!;

        /// <summary>
        /// Null or whitespace means no filtering, so every fetched row is shown.
        /// </summary>
        private string? searchString;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
            builder.AddComponentParameter(2, "ContentStyle", "padding: 0; margin: 0");
            builder.AddAttribute(3, "TitleContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudText>(4);
                title.AddComponentParameter(5, "Align", Align.Center);
                title.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(7, "Items em Stock")));
                title.CloseComponent();
            }));
            builder.AddAttribute(8, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudTable<StockLevel>>(9);
                // The table calls ServerReload for its first load, on page changes and whenever
                // ReloadServerData is invoked.
                content.AddComponentParameter(10, "ServerData", new Func<TableState, CancellationToken, Task<TableData<StockLevel>>>(ServerReload));
                content.AddComponentParameter(11, "Dense", true);
                content.AddComponentParameter(12, "Hover", true);
                // This becomes state.PageSize in ServerReload, so the second page skips the first
                // 100 matches.
                content.AddComponentParameter(13, "RowsPerPage", 100);
                content.AddComponentParameter(14, "Breakpoint", Breakpoint.None);
                content.AddComponentParameter(15, "RowClass", "cursor-pointer");
                content.AddComponentParameter(16, "RowClassFunc", new Func<StockLevel, int, string>(SelectedRowClassFunc));
                content.AddComponentParameter(17, "Class", "scrollTable");
                content.AddComponentParameter(18, "SelectedItem", selectedStockLevel);
                // The callback stores the row. The re-render that follows the EventCallback
                // re-evaluates the highlight and the Confirm button's Disabled flag.
                content.AddComponentParameter(19, "SelectedItemChanged", EventCallback.Factory.Create<StockLevel>(this, value => selectedStockLevel = value));
                content.AddAttribute(20, "ToolBarContent", (RenderFragment)(toolbar =>
                {
                    toolbar.OpenComponent<MudTextField<string>>(21);
                    toolbar.AddComponentParameter(22, "Placeholder", "Pesquisar");
                    toolbar.AddComponentParameter(23, "Adornment", Adornment.Start);
                    toolbar.AddComponentParameter(24, "AdornmentIcon", Icons.Material.Filled.Search);
                    toolbar.AddComponentParameter(25, "IconSize", Size.Medium);
                    toolbar.AddComponentParameter(26, "Class", "mt-0");
                    // Only ValueChanged is wired and Value is not bound. searchString follows the
                    // field, but nothing pushes text back into it.
                    toolbar.AddComponentParameter(81, "ValueChanged", EventCallback.Factory.Create<string>(this, OnSearch));
                    toolbar.CloseComponent();
                }));
                content.AddAttribute(27, "HeaderContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<MudTh>(28);
                    header.AddAttribute(29, "ChildContent", (RenderFragment)(cell => cell.AddContent(30, "Lote")));
                    header.CloseComponent();
                    header.OpenComponent<MudTh>(32);
                    header.AddAttribute(33, "ChildContent", (RenderFragment)(cell => cell.AddContent(34, "HU")));
                    header.CloseComponent();
                    header.OpenComponent<MudTh>(36);
                    header.AddAttribute(37, "ChildContent", (RenderFragment)(cell => cell.AddContent(38, "Quantidade")));
                    header.CloseComponent();
                }));
                // Runs once per StockLevel on the current page. A missing Lot or HandlingUnit
                // leaves that cell empty through the null-conditional access.
                content.AddAttribute(39, "RowTemplate", (RenderFragment<StockLevel>)(context => row =>
                {
                    row.OpenComponent<MudTd>(40);
                    row.AddComponentParameter(41, "DataLabel", "Lote");
                    row.AddAttribute(42, "ChildContent", (RenderFragment)(cell => cell.AddContent(43, context.Lot?.Code)));
                    row.CloseComponent();
                    row.OpenComponent<MudTd>(45);
                    row.AddComponentParameter(46, "DataLabel", "HU");
                    row.AddAttribute(47, "ChildContent", (RenderFragment)(cell => cell.AddContent(48, context.HandlingUnit?.LabelCode)));
                    row.CloseComponent();
                    row.OpenComponent<MudTd>(50);
                    row.AddComponentParameter(51, "DataLabel", "Quantidade");
                    row.AddAttribute(52, "ChildContent", (RenderFragment)(cell =>
                    {
                        // Renders quantity, a space, then the unit abbreviation. For example,
                        // Quantity 12 with abbreviation "kg" shows "12 kg".
                        cell.AddContent(53, context.Quantity);
                        cell.AddContent(54, " ");
                        cell.AddContent(55, context.UOM.Abbreviation);
                    }));
                    row.CloseComponent();
                }));
                content.AddAttribute(56, "NoRecordsContent", (RenderFragment)(empty =>
                {
                    empty.OpenComponent<MudText>(57);
                    empty.AddAttribute(58, "ChildContent", (RenderFragment)(text => text.AddContent(59, "No matching records found")));
                    empty.CloseComponent();
                }));
                content.AddAttribute(60, "LoadingContent", (RenderFragment)(loading =>
                {
                    loading.OpenComponent<MudText>(61);
                    loading.AddAttribute(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, "Loading...")));
                    loading.CloseComponent();
                }));
                content.AddAttribute(64, "PagerContent", (RenderFragment)(pager =>
                {
                    pager.OpenComponent<MudTablePager>(65);
                    pager.AddComponentParameter(66, "HideRowsPerPage", true);
                    // The pager fills the placeholders. With 250 matches on the second page it
                    // shows "101-200 de 250".
                    pager.AddComponentParameter(67, "InfoFormat", "{first_item}-{last_item} de {all_items}");
                    pager.CloseComponent();
                }));
                content.AddComponentReferenceCapture(82, value => table = (MudTable<StockLevel>)value);
                content.CloseComponent();
            }));
            builder.AddAttribute(68, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(69);
                actions.AddComponentParameter(70, "Color", Color.Primary);
                actions.AddComponentParameter(71, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(72, "ChildContent", (RenderFragment)(text => text.AddContent(73, "Cancelar")));
                actions.CloseComponent();
                actions.OpenComponent<MudButton>(75);
                actions.AddComponentParameter(76, "Color", Color.Primary);
                actions.AddComponentParameter(77, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
                // Keeps Confirm unusable until a row is selected; Confirm also checks this itself.
                actions.AddComponentParameter(78, "Disabled", selectedStockLevel == null);
                actions.AddAttribute(79, "ChildContent", (RenderFragment)(text => text.AddContent(80, "Confirmar")));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            // Both ids are required. If either is missing, the dialog is cancelled as soon as the
            // component initializes.
            if (!InventoryFilter.ProductId.HasValue || !InventoryFilter.LocationId.HasValue)
            {
                MudDialog.Cancel();
            }

        }

        /// <summary>
        /// Every call fetches the full list from the service and filters it here, so search and
        /// paging are done client-side. The search text is matched case-insensitively as a
        /// substring of the lot code or HU label. For example, with 250 matches, Page 1 and
        /// PageSize 100, it skips 100 and takes 100, returning rows 101-200 with TotalItems 250.
        /// </summary>
        private async Task<TableData<StockLevel>> ServerReload(TableState state, CancellationToken token)
        {
            var fetchedItems = (await InventoryService.GetStockLevelsAsync(InventoryFilter))
                .Where(s => string.IsNullOrWhiteSpace(searchString)
                    || (s.Lot?.Code?.Contains(searchString, StringComparison.OrdinalIgnoreCase) ?? false)
                    || (s.HandlingUnit?.LabelCode?.Contains(searchString, StringComparison.OrdinalIgnoreCase) ?? false));
            // The Where is deferred, so it is evaluated once here for the count and again for the
            // page. The service itself is awaited only once per call.
            var totalItems = fetchedItems.Count();
            var pagedItems = fetchedItems.Skip(state.Page * state.PageSize)
                                             .Take(state.PageSize)
                                             .ToArray();

            return new TableData<StockLevel>()
            {
                TotalItems = totalItems,
                Items = pagedItems
            };
        }

        /// <summary>
        /// The text is stored before the reload so that ServerReload reads the new filter. The
        /// returned task completes when the table has reloaded.
        /// </summary>
        private Task OnSearch(string text)
        {
            searchString = text;
            return table.ReloadServerData();
        }

        /// <summary>
        /// Gives the currently selected row the "selected" class and every other row an empty
        /// string. This is added alongside the fixed cursor-pointer row class.
        /// </summary>
        private string SelectedRowClassFunc(StockLevel element, int rowNumber)
        {
            if (selectedStockLevel != null && selectedStockLevel == element)
            {
                return "selected";
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Closes the dialog as cancelled, so the caller receives no StockLevel.
        /// </summary>
        private void Cancel()
        {
            MudDialog.Cancel();
        }

        /// <summary>
        /// Returns without closing when nothing is selected, which also guards against calls made
        /// while the button is disabled. Otherwise the caller receives the chosen StockLevel as an
        /// Ok result.
        /// </summary>
        private void Confirm()
        {
            if (selectedStockLevel is null)
            {
                return;
            }

            MudDialog.Close(DialogResult.Ok(selectedStockLevel));
        }
    }
}
