/*
 * Blazor page that lists the open documents of one document type, chosen by the route segment, and
 * builds its markup by hand in BuildRenderTree. Initialization loads every document type and
 * status, resolves the type whose code matches the route value, and loads that type's documents
 * filtered to the "open" status. It then subscribes to document change events so the list reloads,
 * and Dispose removes that subscription. The header offers a back button and a settings toggle,
 * the settings panel takes barcode input, and the add buttons navigate to the new-document routes,
 * with the "RM" type getting a two-choice menu instead.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Server.Client.Components;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Threading.Tasks;

namespace Server.Client.Pages

{
    /// <summary>
    /// The interpolated template turns the escaped braces into literal ones, so the route becomes
    /// "/Documents/{DocType}" and the segment binds to the DocType parameter.
    /// </summary>
    [Route($"/Documents/{{{nameof(DocType)}}}")]
    public class Documents: ComponentBase, IDisposable
    {
        /// <summary>
        /// Shared by the back button and both settings buttons so the header icons stay 48px
        /// squares; min-width:0 keeps a larger minimum width from overriding the fixed width.
        /// </summary>
        private const string HeaderButtonStyle = "width: 48px; height: 48px; min-width:0";

        /// <summary>
        /// Supplied by an ancestor component; it is called with true when initialization starts and
        /// with false when loading ends or the type lookup fails.
        /// </summary>
        [CascadingParameter(Name="ChangeLoaderVisibility")]
        public System.Action<bool> ChangeLoaderVisibility { get; set; }

        /// <summary>
        /// Route value compared with DocumentType.Code during initialization and reused in every
        /// card link.
        /// </summary>
        [Parameter]
        public string DocType { get; set; } = string.Empty;

        /// <summary>
        /// Not used directly here; it is forwarded unchanged to SettingsComponent when the settings
        /// panel is shown.
        /// </summary>
        [CascadingParameter(Name = "OnTerminalSettingsClick")]
        public required EventCallback<MouseEventArgs> OnTerminalSettingsClick { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }
        [Inject] private IEntityEventStore EntityEventStore { get; set; }
        [Inject] IDocumentTypeService DocumentTypeService { get; set; }
        [Inject] IDocumentStatusService DocumentStatusService { get; set; }
        [Inject] IDocumentService DocumentService { get; set; }
        [Inject] IDialogService DialogService { get; set; }

        /// <summary>
        /// While true, BuildRenderTree emits only the page title, so a half-loaded list is never
        /// drawn.
        /// </summary>
        bool isLoading;
        /// <summary>
        /// Stays null until the first RefreshDocuments completes; RenderDocumentCards treats null
        /// as an empty list.
        /// </summary>
        List<Document> documents;
        DocumentType? documentType;
        /// <summary>
        /// The status whose code is "open"; RefreshDocuments keeps only documents with this status
        /// id.
        /// </summary>
        DocumentStatus? openDocumentStatus;
        /// <summary>
        /// Selects both the header icon (close or gear) and whether SettingsComponent is rendered
        /// in the body.
        /// </summary>
        bool isSettingsOpen;

        /// <summary>
        /// Two-way bound with SettingsComponent through the BarcodeText and BarcodeTextChanged
        /// parameters.
        /// </summary>
        string barcodeText = String.Empty;



        /// <summary>
        /// Shows "Loading" until the type is resolved, and keeps showing it if no type matches the
        /// route value.
        /// </summary>
        private string Title
        {
            get
            {
                return documentType?.Description ?? "Loading";
            }
        }

        /// <summary>
        /// Sequence numbers are fixed literals tied to each source position, so the diff can match
        /// frames across renders; each branch of a conditional uses its own range of numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, Title)));
            builder.CloseComponent();

            // The early return comes after the title, so the browser title is set even while
            // loading or after a failed type lookup.
            if (isLoading || documentType == null)
            {
                return;
            }

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "style", "height: 100%; background:black; font-size: 12px");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "d-flex flex-column");
            builder.AddAttribute(7, "style", "height: 100%; width: 100%; max-width: 600px; margin: 0 auto; background:white");

            // Header: back button, title and settings toggle
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "d-flex");
            builder.AddAttribute(10, "Style", "color: white; background:black");

            builder.OpenElement(11, "div");
            builder.OpenComponent<MudButton>(12);
            builder.AddComponentParameter(13, "Class", "rounded-0");
            builder.AddComponentParameter(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoHome));
            builder.AddComponentParameter(15, "Style", HeaderButtonStyle);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(iconBuilder =>
                iconBuilder.AddMarkupContent(17, "<i class=\"fa-sharp fa-light fa-chevron-left\"></i>")));
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(18, "\r\n                ");
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "style", "margin: auto");
            builder.OpenElement(21, "div");
            builder.AddContent(22, documentType?.Description);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(23, "\r\n\r\n                ");
            builder.OpenElement(24, "div");
            // The two branches use separate sequence ranges (25–30 and 31–36), so switching
            // between close and gear replaces the button rather than patching it.
            if (isSettingsOpen)
            {
                builder.OpenComponent<MudButton>(25);
                builder.AddComponentParameter(26, "Class", "rounded-0");
                builder.AddComponentParameter(27, "Style", HeaderButtonStyle);
                builder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseSettings));
                builder.AddAttribute(29, "ChildContent", (RenderFragment)(iconBuilder =>
                    iconBuilder.AddMarkupContent(30, "<i class=\"fa-sharp fa-light fa-xmark rounded-0\"></i>")));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudButton>(31);
                builder.AddComponentParameter(32, "Class", "rounded-0");
                builder.AddComponentParameter(33, "Style", HeaderButtonStyle);
                builder.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenSettings));
                builder.AddAttribute(35, "ChildContent", (RenderFragment)(iconBuilder =>
                    iconBuilder.AddMarkupContent(36, "<i class=\"fa-sharp fa-light fa-gear rounded-0\"></i>")));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            // Body
            builder.AddMarkupContent(37, "\r\n\r\n            ");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "relative d-flex flex-column flex-grow-1");
            builder.AddAttribute(40, "style", "overflow: hidden");

            // The panel sits inside the body above the document list, so the list stays rendered
            // beneath it while settings are open.
            if (isSettingsOpen)
            {
                builder.OpenComponent<SettingsComponent>(41);
                builder.AddComponentParameter(42, "OnBarcodeKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleBarcodeKeyDown));
                builder.AddComponentParameter(43, "OnTerminalSettingsClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnTerminalSettingsClick));
                builder.AddComponentParameter(44, "BarcodeText", barcodeText);
                // The lambda only stores the new text; because the callback is created with this
                // as receiver, the component re-renders after each change.
                builder.AddComponentParameter(45, "BarcodeTextChanged", EventCallback.Factory.Create<string>(this, value => barcodeText = value));
                builder.CloseComponent();
            }

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "relative d-flex flex-column");
            builder.OpenElement(48, "div");
            builder.AddAttribute(49, "class", "w-100 p-2 d-flex align-center justify-center");
            builder.AddAttribute(50, "Style", $"color: {Colors.BlueGray.Lighten4}; background:{Colors.BlueGray.Darken4}; font-size: 12px");
            builder.AddMarkupContent(51, "<span><i class=\"fa-sharp fa-light fa-tag mr-1\"></i> <span>Leia Codigo Barras do Documento</span></span>");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(52, "\r\n\r\n                ");
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "relative d-flex flex-column flex-grow-1 p-3");
            builder.AddAttribute(55, "style", "overflow: hidden; color: #E5E7EB; background:#1F2937;");

            builder.OpenComponent<MudGrid>(56);
            builder.AddComponentParameter(57, "Spacing", 4);
            builder.AddComponentParameter(58, "Style", "overflow: auto");
            // The cards are built in RenderDocumentCards, which uses sequence numbers 60–70 so
            // they do not clash with this method's own numbers.
            builder.AddAttribute(59, "ChildContent", (RenderFragment)RenderDocumentCards);
            builder.CloseComponent();

            // The "RM" type gets a menu whose items call either CreateDocument or CreateFromRF.
            // Every other type gets a single button that goes straight to CreateDocument.
            if (documentType?.Code == "RM")
            {
                builder.OpenComponent<MudMenu>(71);
                builder.AddComponentParameter(72, "Style", "position:absolute; bottom:0;right:0");
                builder.AddComponentParameter(73, "AnchorOrigin", Origin.TopLeft);
                builder.AddComponentParameter(74, "TransformOrigin", Origin.BottomRight);
                builder.AddAttribute(75, "ActivatorContent", (RenderFragment)(activatorBuilder =>
                {
                    activatorBuilder.OpenComponent<MudFab>(76);
                    activatorBuilder.AddComponentParameter(77, "Color", Color.Primary);
                    activatorBuilder.AddComponentParameter(78, "StartIcon", Icons.Material.Filled.Add);
                    activatorBuilder.AddComponentParameter(79, "Style", "background-color: #4B5563");
                    activatorBuilder.AddComponentParameter(80, "Class", "mb-3 mr-3");
                    activatorBuilder.CloseComponent();
                }));
                builder.AddAttribute(81, "ChildContent", (RenderFragment)(menuBuilder =>
                {
                    menuBuilder.OpenComponent<MudMenuItem>(82);
                    menuBuilder.AddComponentParameter(83, "Label", "Novo");
                    menuBuilder.AddComponentParameter(84, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateDocument));
                    menuBuilder.CloseComponent();
                    menuBuilder.AddMarkupContent(85, "\r\n                                ");
                    menuBuilder.OpenComponent<MudMenuItem>(86);
                    menuBuilder.AddComponentParameter(87, "Label", "Requisição a Fornecedor");
                    menuBuilder.AddComponentParameter(88, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateFromRF));
                    menuBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudFab>(89);
                builder.AddComponentParameter(90, "Color", Color.Primary);
                builder.AddComponentParameter(91, "StartIcon", Icons.Material.Filled.Add);
                builder.AddComponentParameter(92, "Style", "position:absolute; bottom:0;right:0; background-color: #4B5563");
                builder.AddComponentParameter(93, "Class", "m-3");
                builder.AddComponentParameter(94, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateDocument));
                builder.CloseComponent();
            }

            // These four calls close the list container, the body, the centered column and the
            // outer wrapper, in reverse order of opening.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one grid item per document: full width on xs and half width on sm and md. Each
        /// card is wrapped in a link to that document's page. Each lambda captures its own foreach
        /// variable, so every card gets its own document.
        /// </summary>
        private void RenderDocumentCards(RenderTreeBuilder builder)
        {
            foreach (var document in documents ?? new List<Document>())
            {
                builder.OpenComponent<MudItem>(60);
                builder.AddComponentParameter(61, "xs", 12);
                builder.AddComponentParameter(62, "sm", 6);
                builder.AddComponentParameter(63, "md", 6);
                builder.AddAttribute(64, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<MudLink>(65);
                    itemBuilder.AddComponentParameter(66, "Underline", Underline.None);
                    // Example: DocType "RM" and barcode "123" give "Documents/RM/123". The link
                    // has no leading slash, so it resolves against the app's base URI.
                    itemBuilder.AddComponentParameter(67, "Href", GetDocumentLink(DocType, document.Barcode));
                    itemBuilder.AddAttribute(68, "ChildContent", (RenderFragment)(linkBuilder =>
                    {
                        linkBuilder.OpenComponent<DocumentCardComponent>(69);
                        linkBuilder.AddComponentParameter(70, "Document", document);
                        linkBuilder.CloseComponent();
                    }));
                    itemBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// The steps are ordered: the type must be resolved before statuses and documents are
        /// fetched, because RefreshDocuments needs both documentType and openDocumentStatus. On a
        /// failed lookup the method hides the loader, navigates home and returns with isLoading
        /// still true. In that case no event handler is registered.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            isLoading = true;
            ChangeLoaderVisibility(true);
            var docTypes = await DocumentTypeService.GetAllAsync();
            documentType = docTypes.FirstOrDefault(dt => dt.Code == DocType);
            if (documentType == null)
            {
                Snackbar.Add("Erro interno: Tipo de documento não encontrado", Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                ChangeLoaderVisibility(false);
                GoHome();
                return;
            }

            var documentStatuses = await DocumentStatusService.GetAllAsync();
            // First throws InvalidOperationException if no status has the code "open", which ends
            // initialization at this point.
            openDocumentStatus = documentStatuses.First(ds => ds.Code == "open");

            await RefreshDocuments();

            // Registered only after the first load, so every event-driven refresh runs against a
            // resolved type and status.
            EntityEventStore.RegisterHandler<EntityChangedEvent<Document>>(HandleDocumentChanged);

            isLoading = false;
            ChangeLoaderVisibility(false);
        }

        /// <summary>
        /// InvokeAsync runs the refresh on the renderer's context, whatever thread raised the
        /// event. StateHasChanged is called explicitly because this path does not go through an
        /// EventCallback. Any document change reloads the whole list.
        /// </summary>
        private void HandleDocumentChanged(EntityChangedEvent<Document> evt)
        {
            InvokeAsync(async () =>
            {
                await RefreshDocuments();
                StateHasChanged();
            });
        }

        /// <summary>
        /// Removes the same method group that OnInitializedAsync registered; delegates for the same
        /// method and target compare equal.
        /// </summary>
        public void Dispose() => EntityEventStore.UnregisterHandler<EntityChangedEvent<Document>>(HandleDocumentChanged);



        private string GetDocumentLink(string docType, string barcode)
        {
            return $"Documents/{docType}/{barcode}";
        }

        /// <summary>
        /// Asks the service for every document of the type, passing the names of related entities
        /// to load with them, then keeps only open ones. This needs documentType with a non-null Id
        /// and openDocumentStatus to be set first.
        /// </summary>
        protected async Task RefreshDocuments()
        {
            var docs = await DocumentService.GetAllOfType(documentType.Id.Value, new[] { nameof(DocumentStatus), nameof(DocumentType), nameof(Document.OriginLocation), nameof(Document.DestinationLocation), nameof(Document.Customer), nameof(Document.Supplier) });
            documents = docs.Where(d => d.DocumentStatusId == openDocumentStatus.Id).ToList();
        }



        /// <summary>
        /// The explicit StateHasChanged makes the change show even when the method is called
        /// directly rather than through an EventCallback.
        /// </summary>
        protected void OpenSettings()
        {
            isSettingsOpen = true;
            StateHasChanged();
        }

        protected void CloseSettings()
        {
            isSettingsOpen = false;
            StateHasChanged();
        }



        /// <summary>
        /// Checks both the physical key code and the produced key value, so an Enter sent by a
        /// keyboard-emulating scanner is caught either way. Other keys are ignored; on Enter the
        /// settings panel closes and an info snackbar is shown.
        /// </summary>
        private async Task HandleBarcodeKeyDown(KeyboardEventArgs e)
        {
            // Handle the keydown event
            if (e.Code == "Enter" || e.Key == "Enter")
            {
                CloseSettings();
                Snackbar.Add("Não implementado", Severity.Info, c => c.SnackbarVariant = Variant.Filled);
            }
        }

        /// <summary>
        /// Used by the back button and by the failed type lookup during initialization; forceLoad
        /// false keeps this a client-side navigation.
        /// </summary>
        private void GoHome()
        {
            NavigationManager.NavigateTo("/scan-terminal", forceLoad: false);
        }

        /// <summary>
        /// Example: type code "RM" navigates to "/scan-terminal/Documents/RM/new".
        /// </summary>
        private void CreateDocument()
        {
            if (documentType == null) return;

            NavigationManager.NavigateTo($"/scan-terminal/Documents/{documentType.Code}/new", forceLoad: false);
        }

        /// <summary>
        /// Same as CreateDocument but adds the query "fromRF=true", e.g.
        /// "/scan-terminal/Documents/RM/new?fromRF=true".
        /// </summary>
        private void CreateFromRF()
        {
            if (documentType == null) return;

            NavigationManager.NavigateTo($"/scan-terminal/Documents/{documentType.Code}/new?fromRF=true", forceLoad: false);
        }
    }
}
