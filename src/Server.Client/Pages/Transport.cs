/*
 * Renders the transport reception screen: a header with a back link, and a grid of two icon tiles
 * that open a barcode dialog and an integration dialog. RenderActionTile builds each tile and
 * wires its click to a method that shows a centered MudBlazor dialog and waits for it to close.
 * The back link calls GoHome, which navigates client-side to the scan terminal route.
 * Initialization only toggles the loader and the isLoading flag and fetches no data.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Server.Client.Dialogs;
using Shared.Interfaces;

namespace Server.Client.Pages
{
    [Route("/Transport")]
    public class Transport : ComponentBase
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; } = default!;

        [Inject]
        private IDocumentStatusService DocumentStatusService { get; set; } = default!;

        [Inject]
        private IDocumentTypeService DocumentTypeService { get; set; } = default!;

        [Inject]
        private IDocumentService DocumentService { get; set; } = default!;

        [Inject]
        private IDialogService DialogService { get; set; } = default!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        /// <summary>
        /// Cascaded from an ancestor under the name ChangeLoaderVisibility and called directly, so
        /// that ancestor must supply it.
        /// </summary>
        [CascadingParameter(Name = "ChangeLoaderVisibility")]
        public Action<bool> ChangeLoaderVisibility { get; set; } = default!;

        private bool isLoading = false;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Home")));
            builder.CloseComponent();

            // isLoading is already false at the first render, because OnInitializedAsync sets and
            // clears it without awaiting anything.
            if (!isLoading)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "p-1 d-flex");
                builder.AddAttribute(5, "Style", "color: white; background:black");

                builder.OpenElement(6, "div");
                builder.OpenComponent<MudLink>(7);
                builder.AddAttribute(8, "Class", "px-4 py-3 d-block mr-2");
                // The chevron link acts as a back button through GoHome rather than through an
                // Href.
                builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoHome));
                builder.AddAttribute(10, "Style", "background: #4B5563; color: #E5E7EB !important");
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(link =>
                    link.AddMarkupContent(12, "<i class=\"fa-sharp fa-light fa-chevron-left\"></i>")));
                builder.CloseComponent();
                builder.CloseElement();

                builder.AddMarkupContent(13, "<div style=\"margin: auto\"><div style=\"margin-left: -40px\">Recebimento de Transporte</div></div>\r\n\r\n        <div></div>");
                builder.CloseElement();

                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "relative d-flex flex-column flex-grow-1 p-3");
                builder.AddAttribute(16, "style", "overflow: hidden; color: #E5E7EB; background:#1F2937;");

                builder.OpenComponent<MudGrid>(17);
                builder.AddAttribute(18, "Spacing", 4);
                builder.AddAttribute(19, "ChildContent", (RenderFragment)(grid =>
                {
                    // RenderActionTile uses sequence through sequence + 16, so the tile at 20
                    // takes 20 to 36 and the tile at 40 starts clear of it.
                    RenderActionTile(grid, 20, ShowBarcodeDialog, "fa-barcode");
                    RenderActionTile(grid, 40, ShowIntegrationDialog, "fa-qrcode");
                }));
                builder.CloseComponent();

                builder.CloseElement();
            }
        }

        /// <summary>
        /// Builds one grid cell holding a link-wrapped card whose content is a large Font Awesome
        /// icon. onClick is wrapped in an EventCallback tied to this component, so the page
        /// re-renders after the handler completes.
        /// </summary>
        private void RenderActionTile(RenderTreeBuilder builder, int sequence, Func<Task> onClick, string icon)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "xs", 12);
            builder.AddAttribute(sequence + 2, "sm", 6);
            // One tile per row on extra-small screens and two per row from small upward.
            builder.AddAttribute(sequence + 3, "md", 6);
            builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudLink>(sequence + 5);
                item.AddAttribute(sequence + 6, "Underline", Underline.None);
                item.AddAttribute(sequence + 7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
                item.AddAttribute(sequence + 8, "ChildContent", (RenderFragment)(link =>
                {
                    link.OpenComponent<MudCard>(sequence + 9);
                    link.AddAttribute(sequence + 10, "Elevation", 0);
                    link.AddAttribute(sequence + 11, "Class", "rounded-0");
                    link.AddAttribute(sequence + 12, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(sequence + 13);
                        card.AddAttribute(sequence + 14, "Class", "d-flex justify-center");
                        card.AddAttribute(sequence + 15, "ChildContent", (RenderFragment)(content =>
                            content.AddMarkupContent(sequence + 16, "<div class=\"d-flex justify-center\"><p style=\"font-size: 10vw; margin: 0\"><i class=\"fa-sharp fa-light " + icon + "\"></i></p></div>")));
                        card.CloseComponent();
                    }));
                    link.CloseComponent();
                }));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Both calls run in the same synchronous pass, so the loader is shown and hidden before
        /// the first render.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            isLoading = true;
            ChangeLoaderVisibility(true);

            ChangeLoaderVisibility(false);
            isLoading = false;
        }

        protected async Task ShowBarcodeDialog()
        {
            // ShowAsync returns a dialog reference, and awaiting its Result keeps the click
            // handler pending until the dialog closes. The dialog gets no parameters and no title,
            // and BackdropClick false stops clicks outside it from closing it.
            await (await DialogService.ShowAsync<DocumentBarcodeDialog>(null, new DialogParameters<DocumentBarcodeDialog>
            {
            }, new DialogOptions()
                {
                    Position = DialogPosition.Center,
                    BackdropClick = false,
                    NoHeader = false,
                    FullWidth = true,
                })).Result;
        }

        protected async Task ShowIntegrationDialog()
        {
            // Uses the same options as the barcode dialog and differs only in the dialog component
            // shown.
            await (await DialogService.ShowAsync<DocumentIntegrationDialog>(null, new DialogParameters<DocumentIntegrationDialog>
            {
            }, new DialogOptions()
                {
                    Position = DialogPosition.Center,
                    BackdropClick = false,
                    NoHeader = false,
                    FullWidth = true,
                })).Result;
        }

        private void GoHome()
        {
            // Navigates within the app without a full page load (forceLoad false) and adds a
            // history entry instead of replacing the current one (replace false).
            NavigationManager.NavigateTo("/scan-terminal", false, false);
        }
    }
}
