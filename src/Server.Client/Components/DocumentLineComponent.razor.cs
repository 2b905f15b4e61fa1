/*
 * Backs a component for one document line and its allocations, keeping the line's Quantity equal
 * to the sum of its allocations' quantities after each allocation change made here. Quantity
 * changes either add the remaining quantity directly or go through a QuantityDialog opened with
 * the injected dialog service. Add and edit clicks are passed to the parent through
 * EventCallbacks. Deletion removes the allocation locally, re-renders, then notifies the parent
 * through a plain Action. Quality-control flags are kept per component instance and mapped to a
 * color.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Server.Client.Dialogs;
using Server.Client.Models;
using Shared.Client.Models;
using Shared.Data.Enums;

namespace Server.Client.Components;

public partial class DocumentLineComponent
{
    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> AdditionalAttributes { get; set; } = [];

    [Parameter]
    public required OperationType OperationType { get; set; }

    [Parameter]
    public required DocumentLineModel DocumentLine { get; set; }

    [Parameter]
    public bool IsSelected { get; set; }

    [Parameter]
    public Action<DocumentLineModel>? OnDocumentLineAllocationDeleted { get; set; }

    [Parameter]
    public required EventCallback<DocumentLineModel> OnAddDocumentLineAllocationClick { get; set; }

    [Parameter]
    public required EventCallback<(DocumentLineModel documentLine, DocumentLineAllocationModel allocation)> OnEditDocumentLineAllocationClick { get; set; }

    /// <summary>
    /// Held only by this component instance; starts as a fresh model and is replaced when the
    /// quality-control dialog returns one.
    /// </summary>
    DummyQualityControlModel DummyQualityControlModel { get; set; } = new();

    string QualityControlColor
    {
        get
        {
            // All five flags true gives green, all false gives red, and any mix gives yellow; for
            // example true, true, false, true, true is yellow.
            if (DummyQualityControlModel.Parameter1
                && DummyQualityControlModel.Parameter2
                && DummyQualityControlModel.Parameter3
                && DummyQualityControlModel.Parameter4
                && DummyQualityControlModel.Parameter5)
                return "green";

            if (!DummyQualityControlModel.Parameter1
                && !DummyQualityControlModel.Parameter2
                && !DummyQualityControlModel.Parameter3
                && !DummyQualityControlModel.Parameter4
                && !DummyQualityControlModel.Parameter5)
                return "red";

            return "yellow";
        }
    }

    /// <summary>
    /// Negative when more is allocated than ordered; for example 10 ordered and 12 allocated gives
    /// -2.
    /// </summary>
    double RemainingQuantity => DocumentLine.OrderedQuantity - DocumentLine.Quantity;
    string QuantityColor
    {
        get
        {
            // Checked before the equality test, so a line with nothing ordered is black even when
            // its quantity is also zero.
            if(DocumentLine.OrderedQuantity == 0)
                return "black";

            // Exact double equality, so any shortfall or over-allocation falls through to red.
            if (DocumentLine.Quantity == DocumentLine.OrderedQuantity)
                return Colors.Green.Darken1;

            return Colors.Red.Darken1;
        }
    }

    async Task HandleAddDocumentLineAllocationClick()
    {
        await OnAddDocumentLineAllocationClick.InvokeAsync(DocumentLine);
    }

    async Task HandleEditDocumentLineAllocationClick(DocumentLineAllocationModel documentLineAllocationModel)
    {
        await OnEditDocumentLineAllocationClick.InvokeAsync((DocumentLine, documentLineAllocationModel));
    }

    protected void AddRemainingQuantity(DocumentLineAllocationModel documentLineAllocation)
    {
        // With 10 ordered, a line total of 6 and this allocation at 2, the allocation becomes 6
        // and the line total becomes 10; a negative remainder lowers the allocation instead.
        documentLineAllocation.Quantity += RemainingQuantity;
        // The total is recomputed from every allocation rather than adjusted by the delta, so it
        // always matches their sum.
        DocumentLine.Quantity = DocumentLine.DocumentLineAllocations.Sum(dla => dla.Quantity);
    }

    protected async Task AddCustomQuantity(DocumentLineAllocationModel documentLineAllocation)
    {
        var options = new DialogOptions() { Position = DialogPosition.TopCenter };
        var parameters = new DialogParameters<QuantityDialog>
        {
            { x => x.Quantity, 1.0 },
        };
        // The dialog opens prefilled with 1.0, and its result is added to the allocation rather
        // than replacing it.
        var dialog = await DialogService.ShowAsync<QuantityDialog>(null, parameters, options);
        var result = await dialog.Result;
        if (result is not null && result.Data is not null)
        {
            // Quantities change only when the dialog returns a double; a null result or other data
            // leaves them untouched.
            if (result.Data is double quantity)
            {
                documentLineAllocation.Quantity += quantity;
                DocumentLine.Quantity = DocumentLine.DocumentLineAllocations.Sum(dla => dla.Quantity);
            }
        }
    }

    protected async Task SetQuantity(DocumentLineAllocationModel documentLineAllocation)
    {
        var options = new DialogOptions() { Position = DialogPosition.TopCenter };
        var parameters = new DialogParameters<QuantityDialog>
        {
            { x => x.Quantity, documentLineAllocation.Quantity },
        };
        var dialog = await DialogService.ShowAsync<QuantityDialog>(null, parameters, options);
        var result = await dialog.Result;
        if (result is not null && result.Data is not null)
        {
            if (result.Data is double quantity)
            {
                documentLineAllocation.Quantity = quantity;
                DocumentLine.Quantity = DocumentLine.DocumentLineAllocations.Sum(dla => dla.Quantity);
            }
        }
    }

    protected async Task ShowQualityControl(DocumentLineAllocationModel documentLineAllocation)
    {
        var options = new DialogOptions() { Position = DialogPosition.TopCenter, MaxWidth = MaxWidth.ExtraSmall, FullWidth = true };
        var parameters = new DialogParameters<QualityControlDialog>
        {
            { x => x.DummyQualityControlModel, DummyQualityControlModel },
        };
        var dialog = await DialogService.ShowAsync<QualityControlDialog>(null, parameters, options);
        var result = await dialog.Result;
        if (result is not null && result.Data is not null)
        {
            if (result.Data is DummyQualityControlModel qualityControlModel)
            {
                DummyQualityControlModel = qualityControlModel;
            }
        }
    }

    protected void DeleteDocumentLineAllocation(DocumentLineAllocationModel documentLineAllocation)
    {
        DocumentLine.DocumentLineAllocations.Remove(documentLineAllocation);
        DocumentLine.Quantity = DocumentLine.DocumentLineAllocations.Sum(dla => dla.Quantity);
        // Re-renders this component with the new total before the optional parent callback runs;
        // the callback is skipped when it is null.
        StateHasChanged();

        OnDocumentLineAllocationDeleted?.Invoke(DocumentLine);
    }
}
