/*
 * Edits one warehouse document of the route's type. It either loads an existing document by
 * barcode or builds a new one through a header dialog, starting blank or, when fromRF is set,
 * copied from a document picked in a dialog. OnInitializedAsync loads the lookups (document type,
 * statuses, pallet handling unit type, lot types) and subscribes to the layout service's text
 * input. Scanned text from that event or from the barcode box goes to ProcessBarcode, which picks
 * a lookup by the document's operation type and ends in LoadProductAsync or TrySetLot, adding
 * allocations to lines whose Quantity is kept as the sum of their allocations. Save turns the
 * model into a Document, fills allocation locations and lot data, validates, saves and reloads it.
 * SaveAndClose and SaveAndTransit set a status first, restore it if saving fails, and ask another
 * terminal to print.
 */
using MudBlazor;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Common;
using Shared.Common.Validators;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.Models;
using Shared.Events;
using Shared.Events.Interfaces;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using System.Text;
using Server.Client.Components;
using Shared.Interfaces;
using Microsoft.JSInterop;
using Server.Client.Dialogs;
using Shared.Events.Models;
using Server.Client.Services;
using Shared.Data.Enums;
using System.Collections.ObjectModel;
using Server.Client.Lib;

namespace Server.Client.Pages
{
    [Route("/Documents/{DocTypeCode}/new")]
    [Route("/Documents/{DocTypeCode}/{Barcode}")]
    public partial class DocumentPage : ComponentBase, IDisposable
    {
        /// <summary>
        /// Source of the OnTextInputAction event; HandleTextInput is attached to it in
        /// OnInitializedAsync and detached in Dispose.
        /// </summary>
        [Inject]
        LayoutService layoutService { get; set; } = default!;

        /// <summary>
        /// Init is awaited during initialization, before any scan reaches TryParse in
        /// ProcessBarcode. An empty result from TryParse sends a purchase scan to the supplier
        /// lookups instead of the GS1 path.
        /// </summary>
        [Inject]
        GS1Encoder gs1Encoder { get; set; } = default!;



        [Inject]
        ITerminalService TerminalService { get; set; } = default!;
        [Inject]
        ISnackbar Snackbar { get; set; } = default!;

        [Inject]
        ISupplierService SupplierService { get; set; } = default!;
        [Inject]
        ISeriesService SeriesService { get; set; } = default!;
        [Inject]
        IProductService ProductService { get; set; } = default!;

        [Inject]
        IPackSpecProductService PackSpecProductService { get; set; } = default!;
        [Inject]
        ILotTypeService LotTypeService { get; set; } = default!;
        [Inject]
        ILocationService LocationService { get; set; } = default!;
        [Inject]
        IInventoryService InventoryService { get; set; } = default!;

        [Inject]
        IHandlingUnitTypeService HandlingUnitTypeService { get; set; } = default!;
        [Inject]
        IHandlingUnitService HandlingUnitService { get; set; } = default!;




        [Inject]
        IDocumentTypeService DocumentTypeService { get; set; } = default!;

        [Inject]
        IDocumentStatusService DocumentStatusService { get; set; } = default!;
        [Inject]
        IEntityEventStore EntityEventStore { get; set; } = default!;
        [Inject]
        IDocumentService DocumentService { get; set; } = default!;
        /// <summary>
        /// Every dialog and message box on the page is awaited through this service; callers treat
        /// a null result or null Data as a cancel.
        /// </summary>
        [Inject]
        IDialogService DialogService { get; set; }
        /// <summary>
        /// Plays sounds through the page function playAudio and writes save and print errors with
        /// console.error.
        /// </summary>
        [Inject]
        IJSRuntime JSRuntime { get; set; }

        [Inject]
        NavigationManager NavigationManager { get; set; } = default!;


        /// <summary>
        /// Its Hub is used after a successful close or transit save to ask the terminal set in
        /// CurrentTerminal's printer fields to print labels or the document.
        /// </summary>
        [Inject]
        IApiClient apiClient { get; set; } = default!;


        /// <summary>
        /// Must equal the Code of one document type from DocumentTypeService, because
        /// OnInitializedAsync picks it with First, which throws on no match. GoBack also uses it to
        /// build the list address.
        /// </summary>
        [Parameter]
        public string DocTypeCode { get; set; } = string.Empty;
        /// <summary>
        /// Empty on the /new route, which selects creating a document; otherwise the document with
        /// this barcode is loaded. It is also put into the header of a new document and returned by
        /// Title.
        /// </summary>
        [Parameter]
        public string Barcode { get; set; } = string.Empty;



        /// <summary>
        /// Read from the query string and used only when creating a document: true starts from a
        /// document picked in DocumentRFSearchDialog, whose lines become ordered quantities.
        /// </summary>
        [Parameter]
        [SupplyParameterFromQuery]
        public bool fromRF { get; set; }

        /// <summary>
        /// Invoked with true before the lookups in OnInitializedAsync and with false after the
        /// document is ready; the early returns for a bad route or terminal happen before it is
        /// shown.
        /// </summary>
        [CascadingParameter(Name = "ChangeLoaderVisibility")]
        public Action<bool> ChangeLoaderVisibility { get; set; } = default!;

        [CascadingParameter(Name = "OnTerminalSettingsClick")]
        public required EventCallback<MouseEventArgs> OnTerminalSettingsClick { get; set; }

        /// <summary>
        /// Its Series becomes the series of new documents, and its printer, report and copy
        /// settings drive printing after close or transit. OnInitializedAsync leaves the page when
        /// it or its Series is null.
        /// </summary>
        [CascadingParameter(Name = "CurrentTerminal")]
        public required Terminal CurrentTerminal { get; set; } = default!;

        /// <summary>
        /// Set by OpenSettings and cleared by CloseSettings; pressing Enter in the barcode box
        /// clears it before the scan is processed.
        /// </summary>
        private bool isSettingsOpen = false;

        /// <summary>
        /// Returns the route barcode, so it is empty while a new document is being created.
        /// </summary>
        private string Title
        {
            get
            {
                return Barcode;
            }
        }

        /// <summary>
        /// True only while OnInitializedAsync is loading lookups and building or loading the
        /// document.
        /// </summary>
        private bool isLoading = false;





        /// <summary>
        /// Used by ValidateHeader and ValidateLines; Save runs the header check before it fills
        /// allocation data and the line check after.
        /// </summary>
        private DocumentValidator _documentValidator = new DocumentValidator();

        /// <summary>
        /// Text typed in the barcode box. HandleBarcodeKeyDown clears it only when ProcessBarcode
        /// reports the scan as handled, so an unmatched code stays in the box.
        /// </summary>
        private string barcodeText = string.Empty;
        /// <summary>
        /// Working copy of the document. PrepareNewDocument, PrepareNewDocumentFromRF and
        /// LoadDocumentAsync replace it with a new model, and LoadDocumentAsync also runs after
        /// every successful Save.
        /// </summary>
        private DocumentModel documentModel = new DocumentModel();

        /// <summary>
        /// Set in OnInitializedAsync from the route code. The titles, the Show flags and the print
        /// choice in SaveAndClose read this field, while barcode handling reads
        /// documentModel.DocumentType.
        /// </summary>
        private DocumentType DocumentType = default!;

        private int LineCount
        {
            get
            {
                // Counts every line, section and note lines included; gives 0 when the model or
                // its line list is null.
                return documentModel?.DocumentLines?.Count() ?? 0;
            }
        }

        private bool DocIsNull
        {
            get
            {
                return documentModel == null;
            }
        }

        private String DocumentTitle
        {
            get
            {
                // A model without an Id has not been saved, so the title offers creation; after
                // Save reloads the stored document the Id is set and the title shows type and
                // barcode.
                if (documentModel.Id.HasValue)
                {
                    return DocumentType?.Description + " " + documentModel.Barcode;
                }
                else
                {
                    return "Criar " + DocumentType?.Description;
                }
            }
        }

        private bool ShowSaveAndClose
        {
            get
            {
                // Closing is offered for every type except code GT, which gets the transit action
                // instead; this flag and ShowSaveAndTransit are always opposite.
                return DocumentType.Code != "GT";
            }
        }

        private bool ShowSaveAndTransit
        {
            get
            {
                return DocumentType.Code == "GT";
            }
        }

        /// <summary>
        /// Found by the codes finished, open and in_transit in OnInitializedAsync. New documents
        /// get open, SaveAndClose sets finished and SaveAndTransit sets in_transit.
        /// </summary>
        private DocumentStatus finishedDocumentStatus = default!;
        private DocumentStatus openDocumentStatus = default!;
        private DocumentStatus inTransitDocumentStatus = default!;






        /// <summary>
        /// Line that scans work on: TrySetLot adds lots to it, TryLoadGS1Product uses its product
        /// when no GTIN is read, and LoadProductAsync selects the line it has just changed.
        /// </summary>
        private DocumentLineModel? selectedLine = null;

        /// <summary>
        /// Filled in OnInitializedAsync. Several places take the entry with code purchased using
        /// First, so that code must be among the loaded types.
        /// </summary>
        List<LotType> LotTypes = new List<LotType>();
        /// <summary>
        /// Prompt for the operator. Example: a Transfer document with a selected lot-tracked line
        /// asks for the lot; the same document with nothing selected asks for product or volume; a
        /// Purchase with nothing selected asks for the product code.
        /// </summary>
        private string OperationDescription
        {
            get
            {
                if (documentModel.DocumentType == null)
                {
                    return string.Empty;
                }

                string operationDescription = "Leia Código do Produto";
                if (documentModel.DocumentType.OperationType == OperationType.Transfer
                    || documentModel.DocumentType.OperationType == OperationType.Displacement
                    || documentModel.DocumentType.OperationType == OperationType.Sale)
                {
                    operationDescription = "Leia Código do Produto/Volume";
                }

                if (selectedLine == null)
                {
                    return operationDescription;
                }

                // Reads the selected line's Product and its StockTrackingType without null checks,
                // so both must be loaded on any line that can be selected.
                if (selectedLine.Product.StockTrackingType.Code == "lot")
                {
                    return "Leia Lote do Produto";
                }

                return operationDescription;
            }
        }


        /// <summary>
        /// Handling unit type given to each unit that PackLines creates.
        /// </summary>
        private HandlingUnitType _palletHandlingUnitType = default!;
        /// <summary>
        /// Units the page knows about: those that allocations point to as destinations after
        /// LoadDocumentAsync, plus unsaved units added by PackLines. The list is handed to the
        /// allocation detail dialog.
        /// </summary>
        private List<HandlingUnit> HandlingUnits = new List<HandlingUnit>();


        /// <summary>
        /// Returns the Terminal that the full-screen settings dialog closes with, or null when it
        /// is cancelled or closes with data of another type.
        /// </summary>
        protected async Task<Terminal?> HandleTerminalSettingsClick()
        {
            DialogOptions dialogOptions = new DialogOptions { FullScreen = true };

            IDialogReference dialog =
                await DialogService.ShowAsync<TerminalSettingsDialog>(
                    null,
                    new DialogParameters<TerminalSettingsDialog>(),
                    dialogOptions);

            DialogResult result = await dialog.Result;
            if (result == null || result.Data == null) return null;
            return result.Data as Terminal;
        }


        /// <summary>
        /// For Displacement, Transfer and Sale the operator picks existing stock at the origin
        /// location, which goes through LoadProductAsync like a scan. For Purchase a new allocation
        /// with a purchased lot in the document's series is edited in the detail dialog. Other
        /// operation types, or a line without a product, do nothing.
        /// </summary>
        protected async Task HandleAddDocumentLineAllocationClick(DocumentLineModel documentLineModel)
        {
            if (documentLineModel.Product == null)
            {
                return;
            }

            if (documentModel.DocumentType.OperationType == OperationType.Displacement
                || documentModel.DocumentType.OperationType == OperationType.Transfer
                || documentModel.DocumentType.OperationType == OperationType.Sale)
            {
                StockLevel? selectedStockLevel = await SearchStockLevel(documentLineModel.Product);
                if (selectedStockLevel == null)
                {
                    return;
                }

                // Takes the whole quantity of the chosen stock level with its lot and handling
                // unit; LoadProductAsync warns and adds nothing if the line already has that
                // product, lot code and unit.
                await LoadProductAsync(selectedStockLevel.Product.Id.Value, selectedStockLevel.Lot, selectedStockLevel.HandlingUnit, selectedStockLevel.Quantity, true);
            }
            else if (documentModel.DocumentType.OperationType == OperationType.Purchase)
            {
                DocumentLineAllocation? documentLineAllocation = await ShowDocumentLineAllocationDetailDialog(
                    new DocumentLineAllocation
                    {
                        Product = documentLineModel.Product,
                        UOM = documentLineModel.UOM,
                        Lot = new Lot
                        {
                            LotType = LotTypes.First(lt => lt.Code == "purchased"),
                            SeriesId = documentModel.SeriesId,
                            Product = documentLineModel.Product
                        }
                    },
                    documentLineModel.GetDocumentLine()
                );


                // A cancelled detail dialog leaves the line unchanged.
                if (documentLineAllocation == null)
                {
                    return;
                }

                documentLineModel.DocumentLineAllocations.Add(
                    new DocumentLineAllocationModel(documentLineAllocation)
                );
                // Recomputes the line from all its allocations; allocations of 3 and 2 give a line
                // quantity of 5.
                documentLineModel.Quantity = documentLineModel.DocumentLineAllocations.Sum(
                    dla => dla.Quantity
                );
                StateHasChanged();
            }
        }



        /// <summary>
        /// Edits one allocation in the detail dialog and puts a new model built from the dialog
        /// result at the same position in the line's list. A cancelled dialog changes nothing.
        /// </summary>
        protected async Task HandleEditDocumentLineAllocationClick(
            (DocumentLineModel, DocumentLineAllocationModel) data
        )
        {
            var (documentLineModel, documentLineAllocationModel) = data;
            var documentLineAllocation =
                await ShowDocumentLineAllocationDetailDialog(
                    documentLineAllocationModel.GetDocumentLineAllocation(),
                    documentLineModel.GetDocumentLine()
                );

            if (documentLineAllocation == null)
            {
                return;
            }

            // IndexOf compares by reference; if the model passed in is no longer in the line's
            // list, the edited result is dropped.
            int index = documentLineModel.DocumentLineAllocations.IndexOf(
                documentLineAllocationModel
            );
            if (index == -1)
            {
                return;
            }

            documentLineModel.DocumentLineAllocations[index] = new DocumentLineAllocationModel(
                documentLineAllocation
            );
            // Keeps the line quantity equal to the sum of its allocations after the replacement.
            documentLineModel.Quantity = documentLineModel.DocumentLineAllocations.Sum(
                dla => dla.Quantity
            );

            StateHasChanged();
        }

        /// <summary>
        /// Opens the detail dialog with the whole document, the line, the allocation and the page's
        /// HandlingUnits; returns the allocation the dialog closes with, or null on cancel or other
        /// data.
        /// </summary>
        protected async Task<DocumentLineAllocation?> ShowDocumentLineAllocationDetailDialog(DocumentLineAllocation documentLineAllocation, DocumentLine documentLine)
        {
            DialogOptions dialogOptions = new DialogOptions { FullScreen = true };
            IDialogReference dialog =
                await DialogService.ShowAsync<DocumentLineAllocationDetailDialog>(
                    null,
                    new DialogParameters<DocumentLineAllocationDetailDialog> {
                        { x => x.Document, documentModel.GetDocument() },
                        { x => x.DocumentLine, documentLine },
                        { x => x.DocumentLineAllocation, documentLineAllocation },
                        { x => x.HandlingUnits, HandlingUnits }
                    },
                    dialogOptions);

            DialogResult result = await dialog.Result;

            if (result == null || result.Data == null) return null;

            return result.Data as DocumentLineAllocation;
        }

        /// <summary>
        /// Needs an origin location: without one it returns null before any dialog opens, so the
        /// add action does nothing. Otherwise the search is filtered to the product at that
        /// location, and only a StockLevel result is returned.
        /// </summary>
        private async Task<StockLevel?> SearchStockLevel(Shared.Data.Entities.Product product)
        {
            if (documentModel.OriginLocation == null)
            {
                return null;
            }

            DialogOptions dialogOptions = new DialogOptions { FullScreen = true };
            var inventoryFilter = new InventoryFilter { ProductId = product.Id, LocationId = documentModel.OriginLocation.Id };
            IDialogReference dialog =
                await DialogService.ShowAsync<StockLevelSearchDialog>(
                    null,
                    new DialogParameters<StockLevelSearchDialog> {
                            { x => x.InventoryFilter, inventoryFilter }
                    },
                    dialogOptions);


            DialogResult result = await dialog.Result;
            if (result == null || result.Data == null) return null;


            if (result.Data is StockLevel resultStockLevel) return resultStockLevel;
            return null;
        }



        /// <summary>
        /// Return path for every abandoned start and for a finished close or transit; goes to the
        /// scan terminal's list for this type code.
        /// </summary>
        private void GoBack()
        {
            NavigationManager.NavigateTo("/scan-terminal/Documents/" + DocTypeCode);
        }


        /// <summary>
        /// Runs after an allocation is removed from a line. The line itself goes only when it was
        /// not ordered (OrderedQuantity 0 or less) and has no allocations left, so ordered lines
        /// copied from an origin document stay even when emptied.
        /// </summary>
        private void HandleDocumentLineAllocationDeleted(DocumentLineModel documentLine)
        {
            if (documentLine.OrderedQuantity > 0)
            {
                return;
            }
            if (documentLine.DocumentLineAllocations?.Count > 0)
            {
                return;
            }
            documentModel.DocumentLines.Remove(documentLine);
            StateHasChanged();
        }



        /// <summary>
        /// Order matters: route and terminal are checked first, lookups are loaded next, then the
        /// scan handler is attached, and only then is the document built or loaded, so later code
        /// can rely on DocumentType, the three statuses, the pallet type and LotTypes. Each First
        /// throws if its code is not among the lookups.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {

            if (string.IsNullOrEmpty(DocTypeCode))
            {
                Snackbar.Add("Erro interno: Tipo de documento não definido", Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                GoBack();
                return;
            }

            if (CurrentTerminal == null)
            {
                Snackbar.Add("Erro interno: Terminal não definido", Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                GoBack();
                return;
            }

            if (CurrentTerminal.Series == null)
            {
                Snackbar.Add("Erro interno: Serie não definida", Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                GoBack();
                return;
            }

            isLoading = true;
            ChangeLoaderVisibility.Invoke(true);


            await gs1Encoder.Init();

            List<DocumentType> types = await DocumentTypeService.GetAllAsync();
            DocumentType = types.First(dt => dt.Code == DocTypeCode);

            List<DocumentStatus> statuses = await DocumentStatusService.GetAllAsync();
            finishedDocumentStatus = statuses.First(ds => ds.Code == "finished");
            openDocumentStatus = statuses.First(ds => ds.Code == "open");
            inTransitDocumentStatus = statuses.First(ds => ds.Code == "in_transit");

            List<HandlingUnitType> huTypes = await HandlingUnitTypeService.GetAllAsync();
            _palletHandlingUnitType = huTypes.First(hut => hut.Code == HandlingUnitType.Pallet);

            LotTypes = await LotTypeService.GetAllAsync();



            // Detached again in Dispose.
            layoutService.OnTextInputAction += HandleTextInput;



            // An empty or whitespace barcode selects creation, and the fromRF flag picks which
            // kind.
            if (string.IsNullOrWhiteSpace(Barcode))
            {
                if (fromRF)
                {
                    await PrepareNewDocumentFromRF();
                }
                else
                {
                    await PrepareNewDocument();
                }
            }
            else
            {
                await LoadDocumentAsync(Barcode);
            }

            isLoading = false;

            ChangeLoaderVisibility.Invoke(false);
        }




        /// <summary>
        /// Only lines that were not ordered can be removed, so lines copied as orders stay.
        /// Clearing selectedLine stops later scans from targeting the removed line; this method
        /// does not request a render itself.
        /// </summary>
        protected void DeleteSelectedDocumentLine()
        {
            if (selectedLine == null)
            {
                return;
            }

            if (selectedLine.OrderedQuantity > 0)
            {
                return;
            }

            int index = documentModel.DocumentLines.IndexOf(selectedLine);
            if (index == -1)
            {
                return;
            }

            documentModel.DocumentLines.RemoveAt(index);
            selectedLine = null;
        }

        /// <summary>
        /// Reloads the document chosen in DocumentRFSearchDialog with its supplier, lines, products
        /// and allocations, adds a section line naming it, and turns each of its lines into an
        /// ordered line of a new open document. Any cancel, other dialog data or missing origin
        /// returns to the list.
        /// </summary>
        protected async Task PrepareNewDocumentFromRF()
        {
            DialogOptions dialogOptions = new DialogOptions { FullScreen = true };
            IDialogReference dialog =
                await DialogService.ShowAsync<DocumentRFSearchDialog>(
                    null,
                    new DialogParameters(),
                    dialogOptions);

            DialogResult result = await dialog.Result;

            if (result == null || result.Data == null)
            {
                GoBack();
                return;
            }

            if (result.Data is not Document resultDocument)
            {
                GoBack();
                return;
            }

            // Navigation paths for the load, so copied lines carry product type, tracking type,
            // UOM and allocation lot, unit and UOM.
            string[] includes = {
                nameof(DocumentModel.Supplier),
                $"{nameof(DocumentModel.Supplier)}.SupplierProductTypes",
                $"{nameof(DocumentModel.Supplier)}.SupplierLayingHouses",
                $"{nameof(DocumentModel.DocumentLines)}.{nameof(DocumentLine.Product)}",
                $"{nameof(DocumentModel.DocumentLines)}.{nameof(DocumentLine.Product)}.{nameof(Shared.Data.Entities.Product.ProductType)}",
                $"{nameof(DocumentModel.DocumentLines)}.{nameof(DocumentLine.Product)}.{nameof(Shared.Data.Entities.Product.StockTrackingType)}",
                $"{nameof(DocumentModel.DocumentLines)}.{nameof(DocumentLine.UOM)}",
                $"{nameof(DocumentModel.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}",
                $"{nameof(DocumentModel.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}.{nameof(DocumentLineAllocation.Lot)}",
                $"{nameof(DocumentModel.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}.{nameof(DocumentLineAllocation.DestinationHandlingUnit)}",
                $"{nameof(DocumentModel.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}.{nameof(DocumentLineAllocation.UOM)}",
            };

            Document? originDocument = await DocumentService.FindByIdAsync(resultDocument.Id.Value, includes);

            if (originDocument == null || originDocument.DocumentLines == null)
            {
                GoBack();
                return;
            }


            // The supplier comes from the origin document, so supplier lookups during scanning
            // work on the new document.
            DocumentModel newDocumentModel = new DocumentModel(new Document
            {
                DocumentType = DocumentType,
                Series = CurrentTerminal.Series,
                DocumentStatus = openDocumentStatus,
                Barcode = Barcode,
                Supplier = originDocument.Supplier
            });

            // The section line goes first, so the copied lines sit under a heading that names the
            // origin barcode.
            newDocumentModel.DocumentLines.Add(new DocumentLineModel
            {
                LineType = "section",
                Description = "Referente ao documento " + originDocument.Barcode,
                OriginDocumentId = originDocument.Id
            });

            // Each origin line becomes an order to fill, changed in place. Example: a line with
            // Quantity 12, LineNumber 3 and an Id becomes OrderedQuantity 12, Quantity 0,
            // OriginDocumentLineNumber 3, LineNumber 0, with the old Id moved to
            // OriginDocumentLineId and Id cleared so it is saved as a new line.
            foreach (var line in originDocument.DocumentLines)
            {
                line.OrderedQuantity = line.Quantity;
                line.Quantity = 0;
                line.OriginDocumentId = originDocument.Id;
                line.OriginDocumentLineNumber = line.LineNumber;
                line.LineNumber = 0;

                line.OriginDocumentLineId = line.Id;
                line.Id = null;

                newDocumentModel.DocumentLines.Add(new DocumentLineModel(line));
            }



            // The header dialog gets the built document and only what it returns is kept;
            // cancelling abandons the page.
            Document? newDocument = await ShowDocumentHeaderDialog(newDocumentModel.GetDocument());
            if (newDocument == null)
            {
                GoBack();
                return;
            }


            documentModel = new DocumentModel(newDocument);


            StateHasChanged();
        }

        /// <summary>
        /// Returns the Document the full-screen header dialog closes with, or null when it is
        /// cancelled.
        /// </summary>
        protected async Task<Document?> ShowDocumentHeaderDialog(Document newDocument)
        {
            DialogOptions dialogOptions = new DialogOptions { FullScreen = true };
            IDialogReference dialog =
                await DialogService.ShowAsync<DocumentHeaderDialog>(
                    null,
                    new DialogParameters<DocumentHeaderDialog> {
                        { x => x.Document, newDocument }
                    }, dialogOptions);

            DialogResult result = await dialog.Result;

            if (result == null || result.Data == null) return null;
            return result.Data as Document;
        }
        /// <summary>
        /// Starts a blank open document in the terminal's series with the route barcode; the
        /// operator completes the header in the dialog, and a cancel returns to the list.
        /// </summary>
        protected async Task PrepareNewDocument()
        {
            DocumentModel newDocumentModel = new DocumentModel(new Document
            {
                DocumentType = DocumentType,
                Series = CurrentTerminal.Series,
                DocumentStatus = openDocumentStatus,
                Barcode = Barcode
            });

            Document? newDocument = await ShowDocumentHeaderDialog(newDocumentModel.GetDocument());
            if (newDocument == null)
            {
                GoBack();
                return;
            }
            documentModel = new DocumentModel(newDocument);

            StateHasChanged();
        }


        /// <summary>
        /// Loads the document by barcode with every path the page and its dialogs read, wraps it in
        /// a new model, then fetches the handling units its allocations point to as destinations.
        /// It runs on open and after every save, so HandlingUnits is replaced by what the server
        /// holds.
        /// </summary>
        protected async Task LoadDocumentAsync(string barcode)
        {
            string[] includes = {
                nameof(Shared.Data.Entities.Document.DocumentType),
                nameof(Shared.Data.Entities.Document.DocumentLines),
                nameof(Shared.Data.Entities.Document.Series),
                nameof(Shared.Data.Entities.Document.DocumentStatus),
                nameof(Shared.Data.Entities.Document.Supplier),
                $"{nameof(Shared.Data.Entities.Document.Supplier)}.SupplierProductTypes",
                $"{nameof(Shared.Data.Entities.Document.Supplier)}.SupplierLayingHouses",
                nameof(Shared.Data.Entities.Document.OriginLocation),
                nameof(Shared.Data.Entities.Document.DestinationLocation),
                nameof(Shared.Data.Entities.Document.Driver),
                nameof(Shared.Data.Entities.Document.Vehicle),
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.Product)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.Product)}.{nameof(Shared.Data.Entities.Product.StockTrackingType)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.Product)}.{nameof(Shared.Data.Entities.Product.ProductType)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.UOM)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.DocumentLineAllocations)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.DocumentLineAllocations)}.{nameof(Shared.Data.Entities.DocumentLineAllocation.Lot)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.DocumentLineAllocations)}.{nameof(Shared.Data.Entities.DocumentLineAllocation.Product)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.DocumentLineAllocations)}.{nameof(Shared.Data.Entities.DocumentLineAllocation.Product)}.{nameof(Shared.Data.Entities.Product.StockTrackingType)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.DocumentLineAllocations)}.{nameof(Shared.Data.Entities.DocumentLineAllocation.Product)}.{nameof(Shared.Data.Entities.Product.ProductType)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.DocumentLineAllocations)}.{nameof(Shared.Data.Entities.DocumentLineAllocation.UOM)}",
                $"{nameof(Shared.Data.Entities.Document.DocumentLines)}.{nameof(Shared.Data.Entities.DocumentLine.DocumentLineAllocations)}.{nameof(Shared.Data.Entities.DocumentLineAllocation.DestinationHandlingUnit)}"
            };

            Document? foundDocument = await DocumentService.FindByBarcodeAsync(barcode, includes);


            documentModel = new DocumentModel(foundDocument);


            // Only allocations with a destination unit id contribute, and a line with a null
            // allocation list counts as having none.
            List<Guid> handlingUnitIds = documentModel.DocumentLines
                .SelectMany(dl => dl.DocumentLineAllocations ?? new ObservableCollection<DocumentLineAllocationModel>())
                .Where(dla => dla.DestinationHandlingUnitId.HasValue)
                .Select(dla => dla.DestinationHandlingUnitId.Value)
                .ToList();

            HandlingUnits = await HandlingUnitService.GetByIdsAsync(handlingUnitIds);

            StateHasChanged();
        }
        /// <summary>
        /// Puts every allocation that has no destination unit onto one new pallet unit, which
        /// exists only in HandlingUnits until the document is saved. Allocations that already have
        /// a unit are left alone; with none to pack, a warning is shown and nothing is created.
        /// </summary>
        public async Task PackLines()
        {
            var unpackedDocumentLineAllocations = documentModel.DocumentLines
                .SelectMany(dl => dl.DocumentLineAllocations)
                .Where(dla => dla.DestinationHandlingUnit == null)
                .ToList();

            if (unpackedDocumentLineAllocations.Count() == 0)
            {
                Snackbar.Add("Não existem produtos para acondicionar", Severity.Warning, c => c.SnackbarVariant = Variant.Filled);
                return;
            }

            // Numbering continues from unsaved units only, since units with an Id are skipped.
            // Example: unsaved units with Counter 1 and 2 give 3 and label PACK0003; with none,
            // Max of the empty nullable sequence is null, GetValueOrDefault gives 0, and the first
            // pack is 1, labelled PACK0001.
            int nextCounter = HandlingUnits
                .Where(hu => hu.Id == null)
                .Select(hu => (int?)hu.Counter)
                .Max().GetValueOrDefault() + 1;

            HandlingUnit handlingUnit = new HandlingUnit
            {
                HandlingUnitTypeId = _palletHandlingUnitType.Id,
                Counter = nextCounter,
                LabelCode = "PACK" + nextCounter.ToString("D4")
            };

            HandlingUnits.Add(handlingUnit);

            // With exactly one unpacked allocation, the pack specification of its product is
            // fetched with its levels and materials.
            if (unpackedDocumentLineAllocations.Count() == 1)
            {
                Shared.Data.Entities.Product product = unpackedDocumentLineAllocations
                .First().Product;
                string[] includes = {
                nameof(Shared.Data.Entities.Product.PackSpec),
                    $"{nameof(Shared.Data.Entities.Product.PackSpec)}.{nameof(Shared.Data.Entities.PackSpec.PackSpecLevels)}",
                $"{nameof(Shared.Data.Entities.Product.PackSpec)}.{nameof(Shared.Data.Entities.PackSpec.PackSpecLevels)}.{nameof(Shared.Data.Entities.PackSpecLevel.PackSpecMaterials)}"
                };

                PackSpecProduct? packSpecProduct = (await PackSpecProductService.GetByProductIdAsync(product.Id.Value, includes)).FirstOrDefault();
            }

            // The same unit object is assigned to every unpacked allocation, which groups them on
            // one pallet.
            foreach (DocumentLineAllocationModel unpackedDocumentLineAllocation in unpackedDocumentLineAllocations)
            {
                unpackedDocumentLineAllocation.DestinationHandlingUnit = handlingUnit;
            }

        }

        /// <summary>
        /// Clicking a line makes it the target of lot scans and GS1 scans without a GTIN.
        /// </summary>
        private void HandleLineClick(DocumentLineModel documentLine)
        {
            SelectDocumentLine(documentLine);
        }




        private void SelectDocumentLine(DocumentLineModel documentLine)
        {
            // Selecting the line that is already selected skips the render.
            if (selectedLine == documentLine) return;
            selectedLine = documentLine;
            StateHasChanged();
        }

        /// <summary>
        /// Handler for scanned text from the layout service; the handled flag from ProcessBarcode
        /// is not used here, and a render is requested once processing ends.
        /// </summary>
        private async void HandleTextInput(string text)
        {
            await ProcessBarcode(text);
            StateHasChanged();
        }

        /// <summary>
        /// Removes the handler so scans stop reaching this page once it is gone.
        /// </summary>
        public void Dispose()
        {
            layoutService.OnTextInputAction -= HandleTextInput;
        }

        /// <summary>
        /// Only Enter starts processing, checked by both Code and Key. The text is copied first
        /// because CloseSettings re-renders, and the box is cleared only when the scan was handled.
        /// </summary>
        private async Task HandleBarcodeKeyDown(KeyboardEventArgs e)
        {
            if (e.Code != "Enter" && e.Key != "Enter") return;
            string text = barcodeText;
            CloseSettings();
            bool processed = await ProcessBarcode(text);
            if (processed) barcodeText = "";
            return;
        }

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
        /// Lookup for outgoing operations, in order: a handling unit label with exactly one stock
        /// level at the origin loads that stock with its lot, unit and full quantity; otherwise the
        /// product barcode, then the product reference, each adding quantity 1 with no lot or unit.
        /// Returns false without an origin location or when nothing matches.
        /// </summary>
        protected async Task<bool> TryLoadLocalProduct(string barcodeText)
        {
            if (documentModel.OriginLocation == null)
            {
                return false;
            }

            HandlingUnit? handlingUnit = await HandlingUnitService.FindByLabelCodeAsync(barcodeText);

            if (handlingUnit != null)
            {
                List<StockLevel> stockLevels = await InventoryService.GetStockLevelsAsync(new InventoryFilter
                {
                    HandlingUnitId = handlingUnit.Id,
                    LocationId = documentModel.OriginLocation.Id
                });

                // A unit holding several stock levels, or none at this location, is not loaded as
                // a whole; the code goes on to the product lookups with the same text.
                if (stockLevels.Count == 1)
                {
                    StockLevel stockLevel = stockLevels.First();
                    await LoadProductAsync(stockLevel.Product.Id.Value, stockLevel.Lot, handlingUnit, stockLevel.Quantity);
                    StateHasChanged();
                    return true;
                }
            }

            Shared.Data.Entities.Product? product = await ProductService.FindByBarcodeAsync(barcodeText);
            if (product != null)
            {
                await LoadProductAsync(product.Id.Value, null, null, 1);
                return true;
            }

            product = await ProductService.FindByReferenceAsync(barcodeText);
            if (product != null)
            {
                await LoadProductAsync(product.Id.Value, null, null, 1);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows an error and plays a sound through the page function playAudio.
        /// </summary>
        protected async Task ShowCodeNotFound()
        {
            Snackbar.Add("Codigo não encontrado", Severity.Error, c => c.SnackbarVariant = Variant.Filled);

            await this.JSRuntime.InvokeVoidAsync("playAudio", "audio/training-program-incorrect2-88735.mp3");

        }

        /// <summary>
        /// Adds one allocation from parsed GS1 segments. Key 02 gives the GTIN, 37 the quantity (1
        /// when missing or not a number) and 10 the lot code (empty when missing). Without a GTIN
        /// it needs a selected line with at least one allocation and uses that line's product; with
        /// one, the product is looked up by the document's supplier and GTIN.
        /// </summary>
        protected async Task<bool> TryLoadGS1Product(string[] hri)
        {
            //(400860573556) 012 (37) 1 (10) RE230022 (91) 23 (92) 5396

            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Each segment has the form "(AI) value" and is split on spaces, taking the first two
            // parts: "(37) 5" gives key 37 and value 5. A later segment with the same key
            // overwrites the earlier one.
            foreach (string segment in hri)
            {
                string[] parts = segment.Split(' ');
                string key = parts[0].Trim('(', ')');
                string value = parts[1];
                dictionary[key] = value;
            }
            DocumentLineModel? documentLine = selectedLine;
            DocumentLineAllocationModel? documentLineAllocation = selectedLine?.DocumentLineAllocations?.LastOrDefault();

            string gtin = string.Empty;
            double lineQuantity = 1;
            string lotCode = string.Empty;


            if (dictionary.TryGetValue("02", out var gtinValue) && gtinValue != null)
            {
                gtin = gtinValue;
            }

            // Parsed with the current culture; "12" gives 12, while text that does not parse
            // leaves the default 1.
            if (dictionary.TryGetValue("37", out var quantity) && quantity != null && double.TryParse(quantity, out double parsedQuantity))
            {
                lineQuantity = parsedQuantity;
            }

            if (dictionary.TryGetValue("10", out var lotCodeValue) && lotCodeValue != null)
            {
                lotCode = lotCodeValue;
            }


            if (documentLineAllocation == null && String.IsNullOrWhiteSpace(gtin))
            {
                Snackbar.Add("AI 02 não encontrado", Severity.Warning, c => c.SnackbarVariant = Variant.Filled);
                return false;
            }


            // Checked after the GTIN test, so a document without a supplier returns false with no
            // message.
            if (documentModel.Supplier == null)
            {
                return false;
            }

            // Without a GTIN the code is read for the selected line's product.
            Shared.Data.Entities.Product? product = String.IsNullOrWhiteSpace(gtin)
                ? documentLine?.Product
                : await ProductService.FindBySupplierGTINAsync(documentModel.Supplier.Id.Value, gtin);

            if (product == null)
            {
                await ShowCodeNotFound();
                return false;
            }


            // Passes a new Lot carrying only the code, which may be empty; Save later fills its
            // series, type and product.
            await LoadProductAsync(product.Id.Value, new Lot { Code = lotCode }, null, lineQuantity);

            StateHasChanged();

            return true;
        }


        /// <summary>
        /// Treats the text as a lot code for the selected lot-tracked line. It uses the allocation
        /// with the same lot code, else the last allocation if its code is the same or empty, else
        /// a new zero-quantity allocation. The operator then confirms a quantity (default 1), which
        /// is added to that allocation.
        /// </summary>
        protected async Task<bool> TrySetLot(string barcodeText)
        {

            if (selectedLine == null || selectedLine.Product == null)
            {
                return false;
            }

            if (selectedLine.Product.StockTrackingType.Code != "lot")
            {
                return false;
            }

            var lotType = LotTypes.First(lt => lt.Code == "purchased");

            DocumentLineAllocationModel? relevantDocumentLineAllocation = selectedLine.DocumentLineAllocations.FirstOrDefault(dla => dla.Lot?.Code == barcodeText);
            if (relevantDocumentLineAllocation == null)
            {
                DocumentLineAllocationModel? lastDocumentLineAllocation = selectedLine.DocumentLineAllocations.LastOrDefault();
                if (lastDocumentLineAllocation != null)
                {
                    // Reuses an allocation still waiting for a lot, such as one that
                    // LoadProductAsync gave an empty Lot, so a product scan followed by a lot scan
                    // fills the same allocation.
                    if (lastDocumentLineAllocation.Lot?.Code == barcodeText || String.IsNullOrWhiteSpace(lastDocumentLineAllocation.Lot?.Code))
                    {
                        relevantDocumentLineAllocation = lastDocumentLineAllocation;
                    }
                }
            }

            if (relevantDocumentLineAllocation == null)
            {
                relevantDocumentLineAllocation = new DocumentLineAllocationModel { Product = selectedLine.Product, Quantity = 0, UOM = selectedLine.UOM };
                selectedLine.DocumentLineAllocations.Add(relevantDocumentLineAllocation);
            }

            if (relevantDocumentLineAllocation.Lot == null)
            {
                relevantDocumentLineAllocation.Lot = new Lot
                {
                    LotType = lotType,
                    SeriesId = documentModel.SeriesId,
                    Product = selectedLine.Product,
                };
            }

            // An existing lot code is never overwritten; only an empty one takes the scanned text.
            if (String.IsNullOrWhiteSpace(relevantDocumentLineAllocation.Lot.Code))
            {
                relevantDocumentLineAllocation.Lot.Code = barcodeText;
            }



            var dialogOptions = new DialogOptions { Position = DialogPosition.TopCenter };
            IDialogReference dialog =
                await DialogService.ShowAsync<QuantityDialog>(
                    null,
                    new DialogParameters<QuantityDialog> {
                        { x => x.Quantity, 1D }
                    },
                    dialogOptions);

            DialogResult result = await dialog.Result;


            // A cancelled dialog or a result that is not a double still adds the default 1.
            double lineQuantity = 1;

            if (result != null && result.Data != null)
            {
                if (result.Data is double resultQuantity)
                {
                    lineQuantity = resultQuantity;
                }
            }

            await this.JSRuntime.InvokeVoidAsync("playAudio", "audio/ping-82822.mp3");


            // Example: an allocation at 4 with the dialog returning 6 becomes 10, and the line is
            // then set to the sum of all its allocations.
            relevantDocumentLineAllocation.Quantity += lineQuantity;

            selectedLine.Quantity = selectedLine.DocumentLineAllocations.Sum(dla => dla.Quantity);
            StateHasChanged();
            return true;
        }


        /// <summary>
        /// For purchase scans that are not GS1: supplier reference, then product barcode, then
        /// product reference; with no match the text is tried as a lot code. Scanning the product
        /// of the selected line adds nothing and just reports success; any other match adds one
        /// unit through LoadProductAsync. Returns false when the document has no supplier.
        /// </summary>
        protected async Task<bool> TryLoadSupplierProduct(string barcodeText)
        {

            if (documentModel.Supplier == null)
            {
                return false;
            }

            Shared.Data.Entities.Product? product = await ProductService.FindBySupplierReferenceAsync(documentModel.Supplier.Id.Value, barcodeText);
            if (product == null)
            {
                product = await ProductService.FindByBarcodeAsync(barcodeText);
            }

            if (product == null)
            {
                product = await ProductService.FindByReferenceAsync(barcodeText);
            }


            if (product == null)
            {
                return await TrySetLot(barcodeText);
            }




            if (selectedLine != null)
            {
                if (selectedLine.ProductId == product.Id)
                {
                    return true;

                }
            }

            await LoadProductAsync(product.Id.Value, null, null, 1);
            return true;
        }

        /// <summary>
        /// Dispatches by operation type: Displacement, Transfer and Sale look up stock at the
        /// origin; Purchase tries GS1 parsing first and falls back to supplier lookups. Any other
        /// operation type looks nothing up, re-renders and reports true, so the barcode box is
        /// cleared.
        /// </summary>
        protected async Task<bool> ProcessBarcode(string barcodeText)
        {
            if (documentModel.DocumentType.OperationType == OperationType.Displacement
                || documentModel.DocumentType.OperationType == OperationType.Transfer
                || documentModel.DocumentType.OperationType == OperationType.Sale)
            {
                return await TryLoadLocalProduct(barcodeText);
            }
            else if (documentModel.DocumentType.OperationType == OperationType.Purchase)
            {
                string[] hri = await gs1Encoder.TryParse(barcodeText);
                if (hri.Count() > 0)
                {
                    return await TryLoadGS1Product(hri);
                }
                else
                {
                    return await TryLoadSupplierProduct(barcodeText);
                }
            }
            StateHasChanged();

            return true;
        }

        /// <summary>
        /// Adds scanned or chosen stock. It finds the first line for the product or creates an
        /// extra one (asking first when confirm is set and the document has ordered lines), rejects
        /// a repeat of the same product, lot code and origin unit, gives lot-tracked products an
        /// empty Lot when none is passed, adds an allocation only for a positive quantity, resums
        /// the line and selects it.
        /// </summary>
        protected async Task LoadProductAsync(Guid productId, Lot? lot, HandlingUnit? originHandlingUnit, double quantity, bool confirm = true)
        {
            string[] includes = { nameof(Shared.Data.Entities.Product.UOM), nameof(Shared.Data.Entities.Product.ProductType), nameof(Shared.Data.Entities.Product.StockTrackingType) };
            Shared.Data.Entities.Product? selectedProduct = await ProductService.FindByIdAsync(productId, includes);


            if (selectedProduct == null)
            {
                return;
            }

            // Lines are matched by product only, so all lots and units of one product collect on
            // one line.
            DocumentLineModel? documentLine = documentModel.DocumentLines.FirstOrDefault(dl => dl.Product?.Id == productId);

            bool isExtra = false;
            if (documentLine == null)
            {
                Console.WriteLine("documentLine is null");

                // Only documents with ordered lines, such as those copied from an origin document,
                // treat a new product as extra and ask before adding it.
                bool anyDocumentLineOrdered = documentModel.DocumentLines.Any(dl => dl.OrderedQuantity > 0);

                if (confirm && anyDocumentLineOrdered)
                {
                    bool? result = await DialogService.ShowMessageBox(
                        "Adicionar produto extra?",
                        "O produto " + selectedProduct.Name + " não está reservado para este documento.\n Tem a certeza de que o quer adicionar??",
                        yesText: "Sim", noText: "Não");

                    if (result != true)
                    {
                        return;
                    }
                }

                documentLine = new DocumentLineModel { Product = selectedProduct, UOM = selectedProduct.UOM };
                isExtra = true;
            }

            // The repeat check runs only when a handling unit is given, so plain product scans can
            // repeat. A null lot matches an allocation whose lot or lot code is null.
            if (originHandlingUnit != null
                && documentLine.DocumentLineAllocations.FirstOrDefault(dla => dla.ProductId == selectedProduct.Id && dla.Lot?.Code == lot?.Code && dla.OriginHandlingUnit?.Id == originHandlingUnit?.Id) != null)
            {
                Snackbar.Add("Volume já lido", Severity.Warning, c => c.SnackbarVariant = Variant.Filled);
                return;
            }

            if (lot == null
                && selectedProduct.StockTrackingType.Code == "lot")
            {
                lot = new Lot();
            }

            // With quantity 0, as AddProduct passes, the line is created or selected without an
            // allocation. The origin unit also becomes the allocation's destination unit.
            if (quantity > 0)
            {
                documentLine.DocumentLineAllocations.Add(new DocumentLineAllocationModel
                {
                    Product = selectedProduct,
                    Lot = lot,
                    OriginHandlingUnit = originHandlingUnit,
                    DestinationHandlingUnit = originHandlingUnit,
                    Quantity = quantity,
                    UOM = documentLine.UOM
                });
            }


            documentLine.Quantity = documentLine.DocumentLineAllocations.Sum(dla => dla.Quantity);


            // A new line joins the document only after the checks have passed, so an early return
            // leaves no empty line behind.
            if (isExtra)
            {
                documentModel.DocumentLines.Add(documentLine);
            }

            SelectDocumentLine(documentLine);
        }

        /// <summary>
        /// Lets the operator pick a product not yet on the document; on purchases the search is
        /// limited to the supplier's product types, and a purchase without a supplier does nothing.
        /// The chosen product is added as a line without an allocation and without confirmation.
        /// </summary>
        protected async Task AddProduct()
        {
            if (documentModel.DocumentType == null)
            {
                return;
            }


            List<Guid> productTypeIds = new List<Guid>();
            if (documentModel.DocumentType.OperationType == OperationType.Purchase)
            {
                if (documentModel.Supplier == null)
                {
                    return;
                }



                // Expects SupplierProductTypes to be loaded on the supplier; entries without a
                // type id are skipped.
                productTypeIds = documentModel.Supplier.SupplierProductTypes
                .Where(spt => spt.ProductTypeId != null)
                .Select(spt => spt.ProductTypeId.Value)
                .ToList();
            }

            // Only lines with a product count, and a product on several lines is listed once.
            List<Guid> excludedProductIds = documentModel.DocumentLines
                .Where(dl => dl.Product != null)
                .Select(dl => dl.Product.Id.Value)
                .Distinct()
                .ToList();

            var productFilter = new ProductFilter
            {
                ExcludedProductIds = excludedProductIds,
                ProductTypeIds = productTypeIds
            };

            DialogOptions dialogOptions = new DialogOptions { FullScreen = true };

            IDialogReference dialog =
                await DialogService.ShowAsync<ProductSearchDialog>(
                    null,
                    new DialogParameters<ProductSearchDialog> {
                            { x => x.ProductFilter, productFilter }
                    },
                    dialogOptions);


            DialogResult result = await dialog.Result;
            if (result == null || result.Data == null) return;
            if (result.Data is not Shared.Data.Entities.Product selectedProduct) return;


            await LoadProductAsync(selectedProduct.Id.Value, null, null, 0, false);
        }

        /// <summary>
        /// Shows the validator's reason in a snackbar and returns false when the header fails.
        /// </summary>
        protected bool ValidateHeader(Document document)
        {
            ValidationResult validationResult = _documentValidator.ValidateHeader(document);

            if (!validationResult.IsValid)
            {
                Snackbar.Add(validationResult.Reason, Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as ValidateHeader, for the lines.
        /// </summary>
        protected bool ValidateLines(Document document)
        {
            ValidationResult validationResult = _documentValidator.ValidateLines(document);

            if (!validationResult.IsValid)
            {
                Snackbar.Add(validationResult.Reason, Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a Document from the model, stamps today's date, drops unwanted lines, validates
        /// the header, fills allocation data, validates the lines, saves and reloads the saved
        /// document by barcode. Returns null on failed validation or on any exception; exceptions
        /// go to the browser console and to a message box with every inner message.
        /// </summary>
        protected async Task<Document?> Save()
        {
            try
            {
                if (documentModel == null) return null;


                Document document = documentModel.GetDocument();
                document.Date = DateTime.Today;
                document.DocumentLines = document.DocumentLines ?? [];


                // Keeps note and section lines and any line with a product; a line of another type
                // without a product is dropped before validation.
                document.DocumentLines = document.DocumentLines.Where(dl => dl.LineType == "note" || dl.LineType == "section" || dl.Product != null).ToList();



                if (!ValidateHeader(document))
                {
                    return null;
                }

                foreach (var documentLine in document.DocumentLines)
                {
                    foreach (var documentLineAllocation in documentLine.DocumentLineAllocations ?? [])
                    {
                        // Origin is set for Displacement, Transfer and Sale, destination for
                        // Purchase, Displacement and Transfer; so Purchase gets only a destination
                        // and Sale only an origin.
                        if (documentModel.DocumentType.OperationType == OperationType.Displacement
                            || documentModel.DocumentType.OperationType == OperationType.Transfer
                            || documentModel.DocumentType.OperationType == OperationType.Sale)
                        {
                            documentLineAllocation.OriginLocation = documentModel.OriginLocation;
                        }

                        if (documentModel.DocumentType.OperationType == OperationType.Purchase
                            || documentModel.DocumentType.OperationType == OperationType.Displacement
                            || documentModel.DocumentType.OperationType == OperationType.Transfer)
                        {
                            documentLineAllocation.DestinationLocation = documentModel.DestinationLocation;
                        }

                        if (documentLineAllocation.Lot != null)
                        {
                            // Lot fields left empty by scanning are filled from the document and
                            // the allocation; values already set are kept.
                            if (documentLineAllocation.Lot.Series == null)
                            {
                                documentLineAllocation.Lot.Series = document.Series;
                            }

                            // A lot made on this page (from a scan) is a purchased lot of the allocation's product.
                            if (documentLineAllocation.Lot.LotTypeId == null && documentLineAllocation.Lot.LotType == null)
                            {
                                documentLineAllocation.Lot.LotType = LotTypes.First(lt => lt.Code == "purchased");
                            }

                            if (documentLineAllocation.Lot.ProductId == null && documentLineAllocation.Lot.Product == null)
                            {
                                documentLineAllocation.Lot.Product = documentLineAllocation.Product;
                            }

                            // The lot's lay date is copied onto the allocation only when the
                            // allocation has none of its own.
                            if (documentLineAllocation.Lot.LayDate.HasValue)
                            {
                                if (!documentLineAllocation.LayDate.HasValue)
                                {
                                    documentLineAllocation.LayDate = documentLineAllocation.Lot.LayDate;
                                }
                            }
                        }
                    }
                }


                if (!ValidateLines(document))
                {
                    return null;
                }

                // The reload replaces the model with server data, giving it Ids, so the title and
                // later saves see a stored document.
                Document savedDocument = await DocumentService.SaveDocumentAsync(document);

                await LoadDocumentAsync(savedDocument.Barcode);
                return savedDocument;

            }
            catch (Exception ex)
            {
                await this.JSRuntime.InvokeVoidAsync("console.error", $"[Save Error] {ex.Message}\n{ex.StackTrace}");


                StringBuilder sb = new StringBuilder();
                // Collects the message of each exception down the inner chain, one per line.
                while (ex != null)
                {
                    sb.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                await DialogService.ShowMessageBox("Erro", "Erro: " + sb?.ToString(), "OK");
                return null;
            }
        }


        /// <summary>
        /// Saves without changing status and shows the success message only when Save returns a
        /// document.
        /// </summary>
        protected async Task SaveCurrent()
        {
            Document? newDocument = await this.Save();
            if (newDocument == null)
            {
                return;
            }

            await DialogService.ShowMessageBox("Successo", "Documento Atualizado!", "OK");

        }

        /// <summary>
        /// Before closing, checks that each line reached its ordered quantity and asks to confirm
        /// otherwise; ordered 10 with 8 read asks. The finished status is set on the model before
        /// Save and restored if Save fails. On purchases, labels are printed when the terminal has
        /// a label printer terminal, printer and report; print errors are shown but still lead to
        /// the success message and the return to the list.
        /// </summary>
        protected async Task SaveAndClose()
        {
            if (documentModel == null) return;

            if (!documentModel.DocumentLines.All(line => line.Quantity >= line.OrderedQuantity))
            {
                bool? result = await DialogService.ShowMessageBox(
                    "Atenção!",
                    "O documento não foi totalmente satisfeito!\nTem a certeza que quer fechar o documento?", yesText: "Sim", noText: "Não");

                if (result != true)
                {
                    return;
                }
            }

            DocumentStatus? previousDocumentStatus = documentModel.DocumentStatus;
            documentModel.DocumentStatus = finishedDocumentStatus;
            Document? savedDocument = await this.Save();
            // Restoring the status keeps a failed close from leaving the model marked finished for
            // the next save.
            if (savedDocument == null)
            {
                documentModel.DocumentStatus = previousDocumentStatus;
            }

            if (savedDocument != null)
            {

                if (DocumentType.OperationType == OperationType.Purchase)
                {

                    if (CurrentTerminal.LabelPrinterTerminalId.HasValue
                        && !string.IsNullOrWhiteSpace(CurrentTerminal.LabelPrinter)
                        && !string.IsNullOrWhiteSpace(CurrentTerminal.LabelReport))
                    {
                        try
                        {
                            // At least one copy is requested even when the terminal's copy count
                            // is 0 or negative.
                            bool printed = await apiClient.Hub.Terminal_PrintLabelsAsync(CurrentTerminal.LabelPrinterTerminalId.Value,
                                savedDocument.Id.Value,
                                    CurrentTerminal.LabelPrinter,
                                    CurrentTerminal.LabelReport,
                                    Math.Max(1, CurrentTerminal.LabelNumCopies));
                            if (!printed)
                            {
                                Snackbar.Add("Ocorreu um erro ao imprimir as etiquetas", Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                            }

                        }
                        catch (Exception ex)
                        {
                            Snackbar.Add("Erro impressão: " + ex.Message, Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                            await this.JSRuntime.InvokeVoidAsync("console.error", $"[Print Error] {ex.Message}\n{ex.StackTrace}");
                        }
                    }
                }

                await DialogService.ShowMessageBox("Successo", "Documento Finalizado!", "OK");

                GoBack();
            }

        }

        /// <summary>
        /// Same flow as SaveAndClose with the in_transit status, for any operation type, printing
        /// the document instead of labels when the terminal has a document printer terminal,
        /// printer and report. Print errors are shown without stopping the success message.
        /// </summary>
        protected async Task SaveAndTransit()
        {
            if (documentModel == null) return;

            if (!documentModel.DocumentLines.All(line => line.Quantity >= line.OrderedQuantity))
            {
                bool? result = await DialogService.ShowMessageBox(
                    "Atenção!",
                    "O documento não foi totalmente satisfeito!\nTem a certeza que quer fechar o documento?", yesText: "Sim", noText: "Não");

                if (result != true)
                {
                    return;
                }
            }

            DocumentStatus? previousDocumentStatus = documentModel.DocumentStatus;
            documentModel.DocumentStatus = inTransitDocumentStatus;
            Document? savedDocument = await this.Save();
            if (savedDocument == null)
            {
                documentModel.DocumentStatus = previousDocumentStatus;
            }

            if (savedDocument != null)
            {
                if (CurrentTerminal.DocumentPrinterTerminalId.HasValue
                        && !string.IsNullOrWhiteSpace(CurrentTerminal.DocumentPrinter)
                        && !string.IsNullOrWhiteSpace(CurrentTerminal.DocumentReport))
                {
                    try
                    {
                        // As with labels, the copy count sent is at least 1.
                        bool printed = await apiClient.Hub.Terminal_PrintDocumentAsync(
                            CurrentTerminal.DocumentPrinterTerminalId.Value,
                            savedDocument.Id.Value,
                                CurrentTerminal.DocumentPrinter,
                                CurrentTerminal.DocumentReport,
                                Math.Max(1, CurrentTerminal.DocumentNumCopies));
                        if (!printed)
                        {
                            Snackbar.Add("Ocorreu um erro ao imprimir o documento", Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                        }

                    }
                    catch (Exception ex)
                    {
                        Snackbar.Add("Erro impressão: " + ex.Message, Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                        await this.JSRuntime.InvokeVoidAsync("console.error", $"[Print Error] {ex.Message}\n{ex.StackTrace}");
                    }
                }

                await DialogService.ShowMessageBox("Successo", "Documento em Transito!", "OK");
                GoBack();
            }
        }

        /// <summary>
        /// Groups the three values read from a GS1 scan, GTIN, quantity and lot code, all of which
        /// must be set when an instance is created.
        /// </summary>
        private class GS1Barcode
        {
            public required string Gtin { get; set; }
            public required double Quantity { get; set; }
            public required string LotCode { get; set; }
        }
    }
}
