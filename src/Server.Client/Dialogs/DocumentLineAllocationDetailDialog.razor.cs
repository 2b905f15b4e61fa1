/*
 * Renders, by hand through RenderTreeBuilder, a MudBlazor dialog for editing one allocation of a
 * document line: its quantity, its unit of measure, its lot data, and a new pallet it can be
 * assigned to. OnInitializedAsync loads the handling unit types and the UOMs, links the
 * allocation's UOM to a loaded instance and fixes the reference quantity that the difference
 * button works from. Each field writes straight into the DocumentLineAllocation object passed in,
 * as soon as it changes. Pack appends a new handling unit to the HandlingUnits list supplied by
 * the caller. Confirm returns the allocation object, and Cancel closes without a result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Client.Dialogs
{
    public class DocumentLineAllocationDetailDialog : ComponentBase
    {
        // Cascading parameters
        [CascadingParameter] private IMudDialogInstance MudDialog { get; set; }

        // Parameters
        [Parameter] public required Document Document { get; set; }
        [Parameter] public required DocumentLine DocumentLine { get; set; }
        [Parameter] public required DocumentLineAllocation DocumentLineAllocation { get; set; }
        /// <summary>
        /// Pack adds to this list and counts only its unsaved entries, so the caller must pass the
        /// list that holds every pallet created so far in the session.
        /// </summary>
        [Parameter] public required List<HandlingUnit> HandlingUnits { get; set; }

        // Services
        [Inject] private IUOMService UOMService { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IHandlingUnitTypeService HandlingUnitTypeService { get; set; }

        // Variables
        protected List<UOM> UOMs = [];
        /// <summary>
        /// Set in OnInitializedAsync to the type whose Code equals HandlingUnitType.Pallet; Pack
        /// reads its Id for each new unit.
        /// </summary>
        private HandlingUnitType _palletHandlingUnitType;

        // Supporting
        protected double QuantityDifference { get => OriginalQuantity - DocumentLineAllocation.Quantity; }
        /// <summary>
        /// QuantityDifference is the reference quantity minus the current one. With
        /// OriginalQuantity 10 and Quantity 7 it is 3, the button reads "3", and clicking it brings
        /// the quantity back to 10. With Quantity 12 it is -2 and clicking subtracts 2. At zero the
        /// label is a non-breaking space, so the button keeps its height while showing no text.
        /// </summary>
        private string QuantityDifferenceStr { get => QuantityDifference != 0 ? QuantityDifference.ToString("R") : "\u00A0"; }
        /// <summary>
        /// Fixed once in OnInitializedAsync: the line's ordered quantity, or the allocation's
        /// quantity when the order is 0. For example, ordered 0 and allocated 5 gives 5. It does
        /// not change as the user edits.
        /// </summary>
        private double OriginalQuantity;

        // Layout
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are constant per call site so the renderer can match frames between
            // renders; each builder method and fragment lambda has its own numbering.
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
            builder.AddComponentParameter(2, "ContentStyle", "padding: 10px; margin: 0");
            // The title reads DocumentLine.Product.Name, so DocumentLine.Product must be set
            // before the dialog renders.
            builder.AddAttribute(3, "TitleContent", (RenderFragment)(title =>
            {
                title.OpenComponent<MudText>(4);
                title.AddComponentParameter(5, "Align", Align.Center);
                title.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(7, DocumentLine.Product.Name)));
                title.CloseComponent();
            }));
            // BuildDialogContent and BuildDialogActions are method groups cast to RenderFragment;
            // the dialog invokes them with its own builders.
            builder.AddAttribute(8, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.AddAttribute(9, "DialogActions", (RenderFragment)BuildDialogActions);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps the field grid in a full-width item (xs 12) of an outer grid; BuildFields supplies
        /// the inner grid's items.
        /// </summary>
        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(outer =>
            {
                outer.OpenComponent<MudItem>(2);
                outer.AddComponentParameter(3, "xs", 12);
                outer.AddAttribute(4, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudGrid>(5);
                    item.AddAttribute(6, "ChildContent", (RenderFragment)BuildFields);
                    item.CloseComponent();
                }));
                outer.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Always renders the quantity, unit and destination fields. The origin field appears only
        /// for some operation types, the lot code only for lot-tracked products, and the lay date
        /// and producer code only when such a product also has the type code "rawegg".
        /// </summary>
        private void BuildFields(RenderTreeBuilder builder)
        {
            // Quantity
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "xs", 12);
            builder.AddComponentParameter(2, "sm", 9);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(4);
                item.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(6, "Quantidade")));
                item.CloseComponent();

                // Typed values go directly into DocumentLineAllocation.Quantity with no lower
                // bound, unlike AdjustQuantity, which clamps at 0.
                item.OpenComponent<MudNumericField<double>>(7);
                item.AddComponentParameter(8, "HideSpinButtons", true);
                item.AddComponentParameter(9, "Variant", Variant.Text);
                item.AddComponentParameter(10, "Class", "mb-2");
                item.AddComponentParameter(11, "Value", DocumentLineAllocation.Quantity);
                item.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<double>(this, value => { DocumentLineAllocation.Quantity = value; }));
                item.CloseComponent();

                // Four buttons of xs 3 fill the 12-column row: set to 0, subtract 1, add 1, and
                // add the difference to the reference quantity.
                item.OpenComponent<MudGrid>(13);
                item.AddAttribute(14, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(15);
                    grid.AddComponentParameter(16, "xs", 3);
                    grid.AddAttribute(17, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudButton>(18);
                        cell.AddComponentParameter(19, "FullWidth", true);
                        cell.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetQuantity(0)));
                        cell.AddAttribute(21, "ChildContent", (RenderFragment)(text => text.AddContent(22, "0")));
                        cell.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(23);
                    grid.AddComponentParameter(24, "xs", 3);
                    grid.AddAttribute(25, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudButton>(26);
                        cell.AddComponentParameter(27, "FullWidth", true);
                        cell.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AdjustQuantity(-1)));
                        cell.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, "-1")));
                        cell.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(31);
                    grid.AddComponentParameter(32, "xs", 3);
                    grid.AddAttribute(33, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudButton>(34);
                        cell.AddComponentParameter(35, "FullWidth", true);
                        cell.AddComponentParameter(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AdjustQuantity(1)));
                        cell.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, "+1")));
                        cell.CloseComponent();
                    }));
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(39);
                    grid.AddComponentParameter(40, "xs", 3);
                    grid.AddAttribute(41, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudButton>(42);
                        cell.AddComponentParameter(43, "FullWidth", true);
                        // The click reads QuantityDifference at click time, while the label was
                        // computed at the last render; each click ends in StateHasChanged, which
                        // refreshes the label.
                        cell.AddComponentParameter(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AdjustQuantity(QuantityDifference)));
                        cell.AddAttribute(45, "ChildContent", (RenderFragment)(text => text.AddContent(46, QuantityDifferenceStr)));
                        cell.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                item.CloseComponent();
            }));
            builder.CloseComponent();

            // Unit
            builder.OpenComponent<MudItem>(47);
            builder.AddComponentParameter(48, "xs", 12);
            builder.AddComponentParameter(49, "sm", 3);
            builder.AddAttribute(50, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(51);
                item.AddAttribute(52, "ChildContent", (RenderFragment)(text => text.AddContent(53, "Unidade")));
                item.CloseComponent();

                item.OpenComponent<MudSelect<UOM>>(54);
                item.AddComponentParameter(55, "Dense", true);
                item.AddComponentParameter(56, "FullWidth", true);
                // OnInitializedAsync swaps the allocation's UOM for the instance in UOMs with the
                // same Id, so this value is one of the objects offered as items below.
                item.AddComponentParameter(57, "Value", DocumentLineAllocation.UOM);
                item.AddComponentParameter(58, "ValueChanged", EventCallback.Factory.Create<UOM>(this, value => { DocumentLineAllocation.UOM = value; }));
                item.AddAttribute(59, "ChildContent", (RenderFragment)(options =>
                {
                    // UOMs starts empty, so a render before the load finishes shows no options.
                    foreach (var uom in UOMs)
                    {
                        options.OpenComponent<MudSelectItem<UOM>>(60);
                        options.AddComponentParameter(61, "Value", uom);
                        options.AddAttribute(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, uom.Name)));
                        options.CloseComponent();
                    }
                }));
                item.CloseComponent();
            }));
            builder.CloseComponent();

            // Origin handling unit
            var operationType = Document.DocumentType.OperationType;
            // The origin pallet is shown only for Purchase, Sale, Transfer and Return. It is
            // read-only and left empty when OriginHandlingUnit is null.
            if (operationType == OperationType.Purchase || operationType == OperationType.Sale || operationType == OperationType.Transfer || operationType == OperationType.Return)
            {
                builder.OpenComponent<MudItem>(64);
                builder.AddComponentParameter(65, "sm", 6);
                builder.AddComponentParameter(66, "xs", 12);
                builder.AddAttribute(67, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(68);
                    item.AddAttribute(69, "ChildContent", (RenderFragment)(text => text.AddContent(70, "Volume Origem")));
                    item.CloseComponent();

                    item.OpenComponent<MudTextField<string>>(71);
                    item.AddComponentParameter(72, "Variant", Variant.Text);
                    item.AddComponentParameter(73, "Value", DocumentLineAllocation.OriginHandlingUnit?.LabelCode);
                    item.AddComponentParameter(74, "ReadOnly", true);
                    item.AddComponentParameter(75, "Class", "mb-2");
                    item.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // Destination handling unit
            builder.OpenComponent<MudItem>(76);
            // The destination is always shown and is read-only; within this dialog only Pack
            // assigns it.
            builder.AddComponentParameter(77, "sm", 6);
            builder.AddComponentParameter(78, "xs", 12);
            builder.AddAttribute(79, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(80);
                item.AddAttribute(81, "ChildContent", (RenderFragment)(text => text.AddContent(82, "Volume Destino")));
                item.CloseComponent();

                item.OpenComponent<MudTextField<string>>(83);
                item.AddComponentParameter(84, "Variant", Variant.Text);
                item.AddComponentParameter(85, "Value", DocumentLineAllocation.DestinationHandlingUnit?.LabelCode);
                item.AddComponentParameter(86, "ReadOnly", true);
                item.AddComponentParameter(87, "Class", "mb-2");
                item.CloseComponent();
            }));
            builder.CloseComponent();

            // Lot
            if (DocumentLineAllocation.Product.StockTrackingType.Code == "lot")
            {
                // This block runs only when the product's stock tracking code is "lot", and it
                // reads and writes Lot.Code directly, so DocumentLineAllocation.Lot must be
                // non-null for such products.
                builder.OpenComponent<MudItem>(88);
                builder.AddComponentParameter(89, "sm", 6);
                builder.AddComponentParameter(90, "xs", 12);
                builder.AddAttribute(91, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(92);
                    item.AddAttribute(93, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(94, "Código Lote")));
                    item.CloseComponent();

                    item.OpenComponent<MudTextField<string>>(95);
                    item.AddComponentParameter(96, "Variant", Variant.Text);
                    item.AddComponentParameter(97, "Class", "mb-2");
                    item.AddComponentParameter(98, "Value", DocumentLineAllocation.Lot.Code);
                    item.AddComponentParameter(99, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { DocumentLineAllocation.Lot.Code = value; }));
                    item.CloseComponent();
                }));
                builder.CloseComponent();

                // Egg products of type code "rawegg" also get a lay date and a producer code, both
                // stored on the same Lot.
                if (DocumentLineAllocation.Product.ProductType.Code == "rawegg")
                {
                    builder.OpenComponent<MudItem>(100);
                    builder.AddComponentParameter(101, "sm", 6);
                    builder.AddComponentParameter(102, "xs", 12);
                    builder.AddAttribute(103, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudText>(104);
                        item.AddAttribute(105, "ChildContent", (RenderFragment)(text => text.AddContent(106, "Data de Postura")));
                        item.CloseComponent();

                        item.OpenComponent<MudDatePicker>(107);
                        item.AddComponentParameter(108, "Variant", Variant.Text);
                        item.AddComponentParameter(109, "ShowToolbar", false);
                        item.AddComponentParameter(110, "Class", "mb-2");
                        item.AddComponentParameter(111, "Date", DocumentLineAllocation.Lot.LayDate);
                        // The picker's value is DateTime?, so clearing the date stores null in
                        // LayDate.
                        item.AddComponentParameter(112, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => { DocumentLineAllocation.Lot.LayDate = value; }));
                        item.CloseComponent();
                    }));
                    builder.CloseComponent();

                    builder.OpenComponent<MudItem>(113);
                    builder.AddComponentParameter(114, "sm", 6);
                    builder.AddComponentParameter(115, "xs", 12);
                    builder.AddAttribute(116, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudText>(117);
                        item.AddAttribute(118, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(119, "Código de Produtor")));
                        item.CloseComponent();

                        item.OpenComponent<MudSelect<string>>(120);
                        item.AddComponentParameter(121, "Dense", true);
                        item.AddComponentParameter(122, "FullWidth", true);
                        item.AddComponentParameter(123, "Value", DocumentLineAllocation.Lot.EggProducerCode);
                        item.AddComponentParameter(124, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { DocumentLineAllocation.Lot.EggProducerCode = value; }));
                        item.AddAttribute(125, "ChildContent", (RenderFragment)(options =>
                        {
                            // The options come from the document supplier's laying houses. A
                            // missing supplier, or a null list, yields no options. The stored
                            // value is the producer code string, not the laying house object.
                            foreach (var supplierLayingHouse in Document.Supplier?.SupplierLayingHouses ?? new List<SupplierLayingHouse>())
                            {
                                options.OpenComponent<MudSelectItem<string>>(126);
                                options.AddComponentParameter(127, "Value", supplierLayingHouse.EggProducerCode);
                                options.AddAttribute(128, "ChildContent", (RenderFragment)(text => text.AddContent(129, supplierLayingHouse.EggProducerCode)));
                                options.CloseComponent();
                            }
                        }));
                        item.CloseComponent();
                    }));
                    builder.CloseComponent();
                }
            }
        }

        /// <summary>
        /// Lays out the Pack button on the left and Cancel and Confirm on the right of a flex row
        /// spaced with justify-content-between.
        /// </summary>
        private void BuildDialogActions(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-grow-1 justify-content-between");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex");
            builder.OpenComponent<MudButton>(4);
            // The Pack button shows only a pallet icon, added as raw markup.
            builder.AddComponentParameter(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Pack));
            builder.AddComponentParameter(6, "Style", "background: #4B5563; color: #E5E7EB !important; height: 35px; min-width: 35px");
            builder.AddComponentParameter(7, "Class", "rounded-0");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(9, "<i class=\"fa-sharp fa-light fa-pallet-boxes\"></i>")));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "d-flex");
            builder.OpenComponent<MudButton>(12);
            builder.AddComponentParameter(13, "Color", Color.Primary);
            builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, "Cancelar")));
            builder.CloseComponent();
            builder.OpenComponent<MudButton>(17);
            builder.AddComponentParameter(18, "Color", Color.Primary);
            builder.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(text => text.AddContent(21, "Confirmar")));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        // Methods
        protected async override Task OnInitializedAsync()
        {
            // First throws InvalidOperationException when no type has the pallet code, so
            // initialization fails unless that type exists.
            var handlingUnitTypes = await HandlingUnitTypeService.GetAllAsync();
            _palletHandlingUnitType = handlingUnitTypes.First(hut => hut.Code == HandlingUnitType.Pallet);

            UOMs = await UOMService.GetAllAsync();

            // Linking to the loaded instance lets the select recognise the current unit. If no
            // loaded UOM has the same Id, the allocation's UOM becomes null.
            if (DocumentLineAllocation.UOM != null)
                DocumentLineAllocation.UOM = UOMs.FirstOrDefault(u => u.Id == DocumentLineAllocation.UOM.Id);

            // Save original value so it dont change the order 
            this.OriginalQuantity = DocumentLine.OrderedQuantity == 0 ? DocumentLineAllocation.Quantity : DocumentLine.OrderedQuantity;

            // Asks for a render so that the loaded options and the new reference quantity appear.
            this.StateHasChanged();
        }

        /// <summary>
        /// Used by the "0" button to set the quantity exactly, then re-renders so the field and the
        /// difference label update.
        /// </summary>
        private void SetQuantity(double quantity)
        {
            this.DocumentLineAllocation.Quantity = quantity;

            this.StateHasChanged();
        }

        /// <summary>
        /// Clamps the result at 0. For example, 0.5 adjusted by -1 gives 0, not -0.5.
        /// </summary>
        private void AdjustQuantity(double quantity)
        {
            this.DocumentLineAllocation.Quantity = Math.Max(this.DocumentLineAllocation.Quantity + quantity, 0);

            this.StateHasChanged();
        }

        /// <summary>
        /// Refuses to create a second pallet: if the allocation already has a destination, it shows
        /// an error snackbar and changes nothing.
        /// </summary>
        private void Pack()
        {
            if (DocumentLineAllocation.DestinationHandlingUnit != null)
            {
                Snackbar.Add("Já paletizado", Severity.Error, c => c.SnackbarVariant = Variant.Filled);
                return;
            }

            // The next counter is the highest Counter among units whose Id is null, plus 1. Units
            // with an Id are ignored. With no such units, Max over the nullable counters returns
            // null, which becomes 0 and gives 1; with counters 1 and 2 it gives 3.
            var nextSequentialNumberToUse = HandlingUnits.Where(hu => hu.Id == null).Select(hu => (int?)hu.Counter).Max().GetValueOrDefault() + 1;
            // For a Purchase, counter 3 gives "SSCC00000003"; for other operations it gives
            // "PAL0003". D4 pads but never truncates, so counter 12345 gives "PAL12345".
            var operationPrefix = Document.DocumentType.OperationType == OperationType.Purchase ? "SSCC" : "PAL";
            var numberFormat = Document.DocumentType.OperationType == OperationType.Purchase ? "D8" : "D4";
            var labelCode = String.Format("{0}{1}", operationPrefix, nextSequentialNumberToUse.ToString(numberFormat));
            // Id is not set here, so the next Pack call counts this unit among the unsaved ones
            // and moves to the next number.
            var createdHandlingUnit = new HandlingUnit()
                                             {
                                                 HandlingUnitTypeId = _palletHandlingUnitType.Id,
                                                 Counter = nextSequentialNumberToUse,
                                                 LabelCode = labelCode,
                                             };

            // The new unit enters the caller's list at once, so it stays there whatever button
            // later closes the dialog.
            this.HandlingUnits.Add(createdHandlingUnit);

            DocumentLineAllocation.DestinationHandlingUnit = createdHandlingUnit;

            this.StateHasChanged();
        }

        /// <summary>
        /// Closes the dialog as cancelled. Changes already written into the allocation and into
        /// HandlingUnits are not undone here.
        /// </summary>
        private void Cancel()
        {
            MudDialog.Cancel();
        }

        /// <summary>
        /// Returns the same allocation instance that was passed in, carrying every edit made in the
        /// dialog.
        /// </summary>
        private void Confirm()
        {
            MudDialog.Close(DialogResult.Ok(DocumentLineAllocation));
        }
    }
}
