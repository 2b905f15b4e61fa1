/*
 * Renders the root page as a menu of four operation cards, each linking to a route and showing how
 * many documents await that operation. OnInitializedAsync loads document statuses, types and
 * documents through the injected services and stores the resulting counts in fields.
 * BuildRenderTree then reads those fields when it draws the cards. While data loads, the isLoading
 * flag suppresses everything but the page title, and the cascading ChangeLoaderVisibility callback
 * shows the shared loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Server.Client.Components;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Pages
{
    [Route("/")]
    public class Home : ComponentBase
    {
        [Inject]
        private IDialogService DialogService { get; set; } = default!;

        [Inject]
        private IApiClient apiClient { get; set; } = default!;

        [Inject]
        private IJSRuntime JSRuntime { get; set; } = default!;

        [Inject]
        private ITerminalService terminalService { get; set; } = default!;

        [Inject]
        private IDocumentStatusService DocumentStatusService { get; set; } = default!;

        [Inject]
        private IDocumentTypeService DocumentTypeService { get; set; } = default!;

        [Inject]
        private IDocumentService DocumentService { get; set; } = default!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        /// <summary>
        /// Supplied by an ancestor through a cascading value named ChangeLoaderVisibility; it is
        /// called without a null check, so that ancestor must provide it.
        /// </summary>
        [CascadingParameter(Name = "ChangeLoaderVisibility")]
        public Action<bool> ChangeLoaderVisibility { get; set; } = default!;

        private bool isLoading = false;

        /// <summary>
        /// The counts passed to the cards are filled by OnInitializedAsync; they are still zero
        /// while loading, but the cards are not drawn then.
        /// </summary>
        int numInTransitGTs = 0;
        int numOpenGTs = 0;
        int numRMs = 0;
        int numEXs = 0;
        int numOPs = 0;
        int numMSs = 0;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Home")));
            builder.CloseComponent();

            // Only the title is emitted while loading; Blazor renders again after
            // OnInitializedAsync completes, and then the full layout appears.
            if (!isLoading)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "style", "height: 100%; background:black; font-size: 12px");

                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "d-flex flex-column");
                builder.AddAttribute(7, "style", "height: 100%; width: 100%; max-width: 600px; margin: 0 auto; background:white");

                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "p-3 d-flex");
                builder.AddAttribute(10, "Style", "color: white; background:black");
                builder.AddMarkupContent(11, "<div style=\"margin: auto\"><div>Operações Disponíveis</div></div>");
                builder.CloseElement();

                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "relative d-flex flex-column flex-grow-1 p-3");
                builder.AddAttribute(14, "style", "overflow: hidden; color: #E5E7EB; background:#1F2937;");

                builder.OpenComponent<MudGrid>(15);
                builder.AddAttribute(16, "Spacing", 4);
                builder.AddAttribute(17, "ChildContent", (RenderFragment)(grid =>
                {
                    // Card bases are 20 apart because RenderOperationCard uses sequence through
                    // sequence + 11, so the first card takes 20 to 31 and the next starts at 40.
                    // The Transport card counts GT documents in transit, while the GT card counts
                    // open ones.
                    RenderOperationCard(grid, 20, "Transport", "Recebimento de Transporte", numInTransitGTs);
                    RenderOperationCard(grid, 40, "Documents/RM", "Recepção de Mercadoria", numRMs);
                    RenderOperationCard(grid, 60, "Documents/GT", "Guia de Transporte", numOpenGTs);
                    RenderOperationCard(grid, 80, "Documents/MS", "Movimento Interno", numMSs);
                }));
                builder.CloseComponent();

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Emits one responsive grid cell holding a link around an OperationCardComponent; every
        /// sequence number derives from the fixed base passed by the caller, which keeps them
        /// stable across renders.
        /// </summary>
        private static void RenderOperationCard(RenderTreeBuilder builder, int sequence, string href, string name, int count)
        {
            builder.OpenComponent<MudItem>(sequence);
            // Full width on extra-small screens, two per row from small and three per row from
            // medium (12 columns divided by 12, 6 and 4).
            builder.AddAttribute(sequence + 1, "xs", 12);
            builder.AddAttribute(sequence + 2, "sm", 6);
            builder.AddAttribute(sequence + 3, "md", 4);
            builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudLink>(sequence + 5);
                item.AddAttribute(sequence + 6, "Underline", Underline.None);
                item.AddAttribute(sequence + 7, "Href", href);
                item.AddAttribute(sequence + 8, "ChildContent", (RenderFragment)(link =>
                {
                    link.OpenComponent<OperationCardComponent>(sequence + 9);
                    link.AddAttribute(sequence + 10, "Name", name);
                    link.AddAttribute(sequence + 11, "Count", count);
                    link.CloseComponent();
                }));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Sets the loading state before the first await, so the initial render shows only the
        /// title and the loader. If any service call or lookup below throws, the closing steps are
        /// skipped and the loader stays visible.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            isLoading = true;
            ChangeLoaderVisibility(true);

            Console.WriteLine("Home.OnInitializedAsync");

            List<DocumentStatus> documentStatuses = await DocumentStatusService.GetAllAsync();
            // First throws InvalidOperationException when no status has the given code, so
            // statuses with the codes open and in_transit must exist.
            DocumentStatus openDocumentStatus = documentStatuses.First(ds => ds.Code == "open");
            DocumentStatus inTransitDocumentStatus = documentStatuses.First(ds => ds.Code == "in_transit");

            List<DocumentType> documentTypes = await DocumentTypeService.GetAllAsync();

            DocumentType documentTypeGT = documentTypes.First(dt => dt.Code == "GT");
            // Id is nullable, and Value throws if the GT type has none. GT documents are fetched
            // once and split by status into the open and in-transit counts.
            List<Document> gtDocuments = await DocumentService.GetAllOfType(documentTypeGT.Id!.Value);
            List<Document> openDocuments = gtDocuments.Where(d => d.DocumentStatusId == openDocumentStatus.Id).ToList();
            List<Document> inTransitDocuments = gtDocuments.Where(d => d.DocumentStatusId == inTransitDocumentStatus.Id).ToList();

            numOpenGTs = openDocuments.Count();
            numInTransitGTs = inTransitDocuments.Count();

            DocumentType documentTypeRM = documentTypes.First(dt => dt.Code == "RM");
            // RM and MS documents are counted only when open; documents in any other status are
            // ignored.
            List<Document> rmDocuments = (await DocumentService.GetAllOfType(documentTypeRM.Id!.Value)).Where(d => d.DocumentStatusId == openDocumentStatus.Id).ToList();

            numRMs = rmDocuments.Count();

            DocumentType documentTypeMS = documentTypes.First(dt => dt.Code == "MS");
            List<Document> msDocuments = (await DocumentService.GetAllOfType(documentTypeMS.Id!.Value)).Where(d => d.DocumentStatusId == openDocumentStatus.Id).ToList();

            numMSs = msDocuments.Count();

            Console.WriteLine("Home.OnInitializedAsync - Setting IsLoading=false");

            // Clearing the flag lets the re-render that follows initialization draw the cards.
            ChangeLoaderVisibility(false);
            isLoading = false;
        }
    }
}
