/*
 * Lets the user pick a warehouse and date, lists the documents of a fixed type whose destination
 * is that warehouse on that date, and reprints the selected one. Changing either selection reruns
 * RefreshDocuments through the generated change hooks, and a counter ensures only the newest query
 * fills Documents. Close raises RequestClose with false for the hosting view to handle.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Services;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Shared.Client.ViewModels;

public partial class ReprintDocumentViewModel : ObservableObject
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
    [ObservableProperty] ObservableCollection<Document> documents = new();
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(PrintCommand))] Document? selectedDocument;

    public ReprintDocumentViewModel(DocumentType documentType, string printer, string reportFile, List<Location> warehouses, Location defaultWarehouse)
    {
        _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
        _documentPrintingService = ServiceLocator.GetRequiredService<DocumentPrintingService>();

        _documentType = documentType;
        _printer = printer;
        _reportFile = reportFile;
        Warehouses = warehouses;
        // Assigning through the property runs OnSelectedWarehouseChanged when the value differs,
        // which already starts a refresh; the one from InitializeAsync then gets the higher number
        // and is the one whose result is shown.
        SelectedWarehouse = defaultWarehouse;

        InitializeAsync();
    }

    async Task InitializeAsync()
    {
        await Task.WhenAll(
            RefreshDocuments()
        );
    }

    int _refreshCount;

    public async Task RefreshDocuments()
    {
        // Each call takes a new number: if a date change starts refresh 1 and a warehouse change
        // starts refresh 2 before 1 returns, refresh 1 sees 1 != 2 on completion and drops its
        // data.
        var refresh = ++_refreshCount;
        var data = await _documentService.GetAllOfTypeDateAndDestinationLocation(_documentType.Id!.Value, SelectedDate, SelectedWarehouse.Id!.Value, null);
        if (refresh != _refreshCount)
            return; // a later refresh (another warehouse or date) has started: its answer is the one to show
        // Clearing and refilling keeps the same ObservableCollection instance bound to the view.
        Documents.Clear();
        foreach (var document in data)
            Documents.Add(document);
    }

    #region Commands

    [RelayCommand] void Close() => RequestClose?.Invoke(false);

    /// <summary>
    /// PrintCommand is re-evaluated whenever SelectedDocument changes, so it is enabled only while
    /// a document is selected.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanPrint))]
    async Task Print()
    {
        if (SelectedDocument == null)
            return;

        await _documentPrintingService.PrintDocument(SelectedDocument.Id!.Value, _printer, _reportFile, 1, false);
    }
    bool CanPrint() => SelectedDocument != null;

    #endregion Commands

    /// <summary>
    /// Called by the generated setters after the value changes; the setter does not wait for the
    /// refresh to finish.
    /// </summary>
    async partial void OnSelectedWarehouseChanged(Location oldValue, Location newValue) => await RefreshDocuments();
    async partial void OnSelectedDateChanged(DateTime oldValue, DateTime newValue) => await RefreshDocuments();
}
