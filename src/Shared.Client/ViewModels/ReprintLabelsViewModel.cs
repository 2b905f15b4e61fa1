/*
 * Lists the handling units of a fixed document type delivered to the chosen warehouse on the
 * chosen date, and reprints the label of the selected one. Each fetched Document is wrapped in a
 * DocumentModel, and every handling unit it exposes is paired with that model, so printing can
 * send both the document Id and the unit Id. Changing warehouse or date reruns the refresh through
 * the generated change hooks, and a counter discards results from queries that a newer one has
 * overtaken. Close raises RequestClose with false.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Models;
using Shared.Client.Services;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Shared.Client.ViewModels;

public partial class ReprintLabelsViewModel : ObservableObject
{
    readonly IDocumentService _documentService;
    readonly DocumentPrintingService _documentPrintingService;
    readonly DocumentType _documentType;
    readonly string _printer;
    readonly string _reportFile;

    public event Action<bool>? RequestClose;

    [ObservableProperty] List<Location> warehouses;
    [ObservableProperty] Location selectedWarehouse;
    [ObservableProperty] DateTime selectedDate = DateTime.Today;
    [ObservableProperty] ObservableCollection<KeyValuePair<DocumentModel, HandlingUnit>> handlingUnits = new();
    /// <summary>
    /// A nullable KeyValuePair, since the pair is a struct; HasValue drives CanPrint, and
    /// PrintCommand is re-checked on every change.
    /// </summary>
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(PrintCommand))] KeyValuePair<DocumentModel, HandlingUnit>? selectedHandlingUnit;

    public ReprintLabelsViewModel(DocumentType documentType, string printer, string reportFile, List<Location> warehouses, Location defaultWarehouse)
    {
        _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
        _documentPrintingService = ServiceLocator.GetRequiredService<DocumentPrintingService>();

        _documentType = documentType;
        _printer = printer;
        _reportFile = reportFile;
        Warehouses = warehouses;
        // Assigning through the property runs OnSelectedWarehouseChanged when the value differs,
        // starting one refresh; the call from InitializeAsync starts a second with the higher
        // number, and only that one fills the list.
        SelectedWarehouse = defaultWarehouse;

        InitializeAsync();
    }

    async Task InitializeAsync()
    {
        await Task.WhenAll(
            RefreshHandlingUnits()
        );
    }

    int _refreshCount;

    public async Task RefreshHandlingUnits()
    {
        // If refresh 1 is still waiting when a date change starts refresh 2, refresh 1 later sees
        // 1 != 2 and returns without touching HandlingUnits.
        var refresh = ++_refreshCount;
        // Navigation paths the service is asked to load with each document, down to each
        // allocation's destination handling unit, product, lot and unit of measure;
        // ReprintDocumentViewModel passes null here instead.
        string[] includes = [
            nameof(Document.DocumentType),
            nameof(Document.OriginLocation),
            nameof(Document.DestinationLocation),
            nameof(Document.Driver),
            nameof(Document.Vehicle),
            nameof(Document.DocumentLines),
            $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.Product)}",
            $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.UOM)}",
            $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}",
            $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}.{nameof(DocumentLineAllocation.DestinationHandlingUnit)}",
            $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}.{nameof(DocumentLineAllocation.Product)}",
            $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}.{nameof(DocumentLineAllocation.Lot)}",
            $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.DocumentLineAllocations)}.{nameof(DocumentLineAllocation.UOM)}"
        ];

        var handlingUnitPairs = new List<KeyValuePair<DocumentModel, HandlingUnit>>();

        var data = await _documentService.GetAllOfTypeDateAndDestinationLocation(_documentType.Id!.Value, SelectedDate, SelectedWarehouse.Id!.Value, includes);
        if (refresh != _refreshCount)
            return; // a later refresh (another warehouse or date) has started: its answer is the one to show
        // A document contributes one pair per handling unit, so a document with three units
        // appears three times, each pair sharing the same DocumentModel instance.
        foreach (var document in data)
        {
            var dm = new DocumentModel(document);
            foreach (var hu in dm.HandlingUnits)
                handlingUnitPairs.Add(new KeyValuePair<DocumentModel, HandlingUnit>(dm, hu));
        }

        // Orders pairs by the document's barcode; OrderByDescending is stable, so units of the
        // same document keep the order DocumentModel.HandlingUnits gives them.
        handlingUnitPairs = handlingUnitPairs.OrderByDescending(x => x.Key.Barcode).ToList();

        // Clearing and refilling keeps the same ObservableCollection instance bound to the view.
        HandlingUnits.Clear();
        foreach (var hup in handlingUnitPairs)
            HandlingUnits.Add(hup);
    }

    #region Commands

    [RelayCommand] void Close() => RequestClose?.Invoke(false);

    [RelayCommand(CanExecute = nameof(CanPrint))]
    async Task Print()
    {
        if (!SelectedHandlingUnit.HasValue)
            return;

        var dm = SelectedHandlingUnit.Value.Key;
        // Key holds the document model and Value the handling unit, so the document's Id and the
        // unit's Id are sent together.
        await _documentPrintingService.PrintLabels(dm.Id!.Value, _printer, _reportFile, 1, SelectedHandlingUnit.Value.Value.Id);
    }
    bool CanPrint() => SelectedHandlingUnit.HasValue;

    #endregion Commands

    /// <summary>
    /// Called by the generated setters after the value changes; the setter does not wait for the
    /// refresh to finish.
    /// </summary>
    async partial void OnSelectedWarehouseChanged(Location oldValue, Location newValue) => await RefreshHandlingUnits();
    async partial void OnSelectedDateChanged(DateTime oldValue, DateTime newValue) => await RefreshHandlingUnits();
}
