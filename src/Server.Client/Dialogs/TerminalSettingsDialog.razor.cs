/*
 * A dialog that edits which printer, report and number of copies a terminal uses for labels and
 * for documents. On start it copies the terminal's report and copy values into local fields, loads
 * every terminal printer plus the label and document reports, then matches the stored printers
 * against the loaded list. The markup is built by hand: a title, a grid of six fields bound to the
 * local state, and Cancel and Save buttons. Nothing reaches Terminal until Save runs Confirm,
 * which writes every edited value back onto it and closes the dialog with it as the result; Cancel
 * closes without writing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Reporting.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Dialogs;

public class TerminalSettingsDialog : ComponentBase
{

    [CascadingParameter]
    private IMudDialogInstance MudDialog { get; set; } = null!;

    [Parameter]
    public required Terminal Terminal { get; set; }

    /// <summary>
    /// The printers offered in both printer selects; RefreshTerminalPrinters clears and refills
    /// this same list.
    /// </summary>
    public List<TerminalPrinter> TerminalPrinters = [];
    public List<ReportFile> DocumentReports = [];
    public List<ReportFile> LabelReports = [];

    /// <summary>
    /// The label printer picked in the dialog. It must be an object from TerminalPrinters; null
    /// means no printer and clears both label printer fields on save.
    /// </summary>
    public TerminalPrinter? SelectedLabelTerminalPrinter;
    TerminalPrinter? SelectedDocumentTerminalPrinter;

    // The terminal's reports and copies as edited here; they reach the terminal only when saved.
    string? LabelReport;
    int LabelNumCopies;
    string? DocumentReport;
    int DocumentNumCopies;

    [Inject]
    private ITerminalPrinterService TerminalPrinterService { get; set; } = null!;

    [Inject]
    private IReportFileService ReportFileService { get; set; } = null!;

    /// <summary>
    /// Builds the dialog by hand. Sequence numbers restart at 0 inside each child fragment. The six
    /// grid items are spaced ten apart because each one uses five numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
        builder.AddComponentParameter(2, "ContentStyle", "padding: 0; margin: 0");
        builder.AddAttribute(3, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(0);
            title.AddComponentParameter(1, "Align", Align.Center);
            title.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Definições de Terminal")));
            title.CloseComponent();
        }));
        builder.AddAttribute(4, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudGrid>(0);
            content.AddComponentParameter(1, "Spacing", 4);
            content.AddComponentParameter(2, "Class", "p-4");
            content.AddAttribute(3, "ChildContent", (RenderFragment)(grid =>
            {
                // Each row pairs a 6-column printer select with two 3-column fields, so 6 + 3 + 3
                // fills the 12-column grid on small and wider screens.
                RenderSettingsItem(grid, 0, 6, "Impressora Etiquetas",
                    field => RenderPrinterSelect(field, SelectedLabelTerminalPrinter, value => SelectedLabelTerminalPrinter = value));
                RenderSettingsItem(grid, 10, 3, "Relatório Etiquetas",
                    field => RenderReportSelect(field, LabelReports, LabelReport, value => LabelReport = value));
                RenderSettingsItem(grid, 20, 3, "Nº Cópias",
                    field => RenderCopiesField(field, LabelNumCopies, value => LabelNumCopies = value));
                RenderSettingsItem(grid, 30, 6, "Impressora Documentos",
                    field => RenderPrinterSelect(field, SelectedDocumentTerminalPrinter, value => SelectedDocumentTerminalPrinter = value));
                RenderSettingsItem(grid, 40, 3, "Relatório Documento",
                    field => RenderReportSelect(field, DocumentReports, DocumentReport, value => DocumentReport = value));
                RenderSettingsItem(grid, 50, 3, "Nº Cópias",
                    field => RenderCopiesField(field, DocumentNumCopies, value => DocumentNumCopies = value));
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(5, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddComponentParameter(1, "Color", Color.Primary);
            actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Cancelar")));
            actions.CloseComponent();
            actions.OpenComponent<MudButton>(4);
            actions.AddComponentParameter(5, "Color", Color.Primary);
            actions.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
            actions.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Gravar")));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one grid cell with a caption above the given field. It uses sequence through
    /// sequence + 4, so a caller that starts at 20 takes 20 to 24, and the next item must start at
    /// 25 or later. On extra-small screens the cell takes the full width of 12.
    /// </summary>
    private static void RenderSettingsItem(RenderTreeBuilder builder, int sequence, int columns, string label, RenderFragment field)
    {
        builder.OpenComponent<MudItem>(sequence);
        builder.AddComponentParameter(sequence + 1, "xs", 12);
        builder.AddComponentParameter(sequence + 2, "sm", columns);
        builder.AddComponentParameter(sequence + 3, "md", columns);
        builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(0);
            item.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, label)));
            item.CloseComponent();
            item.AddContent(2, field);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The select binds whole TerminalPrinter objects, not ids. Its options come from
    /// TerminalPrinters at render time, and each choice is pushed back through valueChanged.
    /// </summary>
    private void RenderPrinterSelect(RenderTreeBuilder builder, TerminalPrinter? value, Action<TerminalPrinter?> valueChanged)
    {
        builder.OpenComponent<MudSelect<TerminalPrinter?>>(0);
        builder.AddComponentParameter(1, "Modal", true);
        builder.AddComponentParameter(2, "Dense", true);
        builder.AddComponentParameter(3, "Value", value);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(items =>
        {
            foreach (var terminalPrinter in TerminalPrinters)
            {
                items.OpenComponent<MudSelectItem<TerminalPrinter?>>(0);
                items.AddComponentParameter(1, "Value", terminalPrinter);
                items.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, terminalPrinter.Name)));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shows each report by Name but binds its Id. LabelReport and DocumentReport therefore hold
    /// report ids, and those ids are what Confirm saves.
    /// </summary>
    private void RenderReportSelect(RenderTreeBuilder builder, List<ReportFile> reports, string? value, Action<string?> valueChanged)
    {
        builder.OpenComponent<MudSelect<string?>>(0);
        builder.AddComponentParameter(1, "Modal", true);
        builder.AddComponentParameter(2, "Dense", true);
        builder.AddComponentParameter(3, "Value", value);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(items =>
        {
            foreach (var reportFile in reports)
            {
                items.OpenComponent<MudSelectItem<string?>>(0);
                items.AddComponentParameter(1, "Value", reportFile.Id);
                items.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, reportFile.Name)));
                items.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// With Immediate set, the bound copies value updates as the user types instead of when the
    /// field loses focus.
    /// </summary>
    private void RenderCopiesField(RenderTreeBuilder builder, int value, Action<int> valueChanged)
    {
        builder.OpenComponent<MudNumericField<int>>(0);
        builder.AddComponentParameter(1, "Immediate", true);
        builder.AddComponentParameter(2, "Variant", Variant.Text);
        builder.AddComponentParameter(3, "Class", "mb-2");
        builder.AddComponentParameter(4, "Value", value);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
        builder.CloseComponent();
    }

    /// <summary>
    /// The copy step runs before the loads. The printer selections are reset afterwards, so only
    /// the stored printer decides what is shown at start.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        LabelReport = Terminal.LabelReport;
        LabelNumCopies = Terminal.LabelNumCopies;
        DocumentReport = Terminal.DocumentReport;
        DocumentNumCopies = Terminal.DocumentNumCopies;
        await RefreshTerminalPrinters();
        await RefreshLabelReports();
        await RefreshDocumentReports();

        SelectedDocumentTerminalPrinter = null;
        // A stored printer is matched only when both its terminal id and its name are present. For
        // example, terminal id 3 with name "A" selects the first loaded printer that has
        // TerminalId 3 and Name "A". If either value is missing or nothing matches, the selection
        // stays null.
        if (Terminal.DocumentPrinterTerminalId.HasValue && !string.IsNullOrWhiteSpace(Terminal.DocumentPrinter))
        {
            SelectedDocumentTerminalPrinter = TerminalPrinters.FirstOrDefault(tp => tp.TerminalId == Terminal.DocumentPrinterTerminalId && tp.Name == Terminal.DocumentPrinter);
        }

        SelectedLabelTerminalPrinter = null;
        if (Terminal.LabelPrinterTerminalId.HasValue && !string.IsNullOrWhiteSpace(Terminal.LabelPrinter))
        {
            SelectedLabelTerminalPrinter = TerminalPrinters.FirstOrDefault(tp => tp.TerminalId == Terminal.LabelPrinterTerminalId && tp.Name == Terminal.LabelPrinter);
        }
    }

    /// <summary>
    /// Reloads the printer list while keeping the current selections. The chosen printers' Ids are
    /// captured first, then the selections are rebound to the matching objects in the new list, so
    /// the selects keep pointing at items they actually offer. A printer that is no longer returned
    /// leaves its selection null.
    /// </summary>
    protected async Task RefreshTerminalPrinters()
    {
        TerminalPrinters.Clear();
        // nameof(Terminal) gives the literal text "Terminal", which is passed to the service as a
        // related-data name to load with each printer.
        var includeNames = new string[] { nameof(Terminal) };
        var terminalPrinters = await TerminalPrinterService.GetAllAsync(includeNames, asNoTracking: false);
        var selectedLabelTerminalPrinterId = SelectedLabelTerminalPrinter?.Id;
        var selectedDocumentTerminalPrinterId = SelectedDocumentTerminalPrinter?.Id;
        SelectedLabelTerminalPrinter = null;
        SelectedDocumentTerminalPrinter = null;
        foreach (var terminalPrinter in terminalPrinters)
        {
            TerminalPrinters.Add(terminalPrinter);
        }
        if (selectedLabelTerminalPrinterId.HasValue)
        {
            SelectedLabelTerminalPrinter = TerminalPrinters.FirstOrDefault(u => u.Id == selectedLabelTerminalPrinterId);
        }
        if (selectedDocumentTerminalPrinterId.HasValue)
        {
            SelectedDocumentTerminalPrinter = TerminalPrinters.FirstOrDefault(u => u.Id == selectedDocumentTerminalPrinterId);
        }
        // The list is changed in place rather than replaced, so the dialog is asked to re-render
        // explicitly.
        StateHasChanged();
    }

    protected async Task RefreshLabelReports()
    {
        // Only reports of the pallet-label type are offered for labels. The list is replaced as a
        // whole, then the dialog is re-rendered.
        LabelReports = await ReportFileService.GetByTypeIdAsync(ReportType.PalletLabels, false);
        StateHasChanged();
    }

    protected async Task RefreshDocumentReports()
    {
        // Only reports of the documents type are offered for documents.
        DocumentReports = await ReportFileService.GetByTypeIdAsync(ReportType.Documents, false);
        StateHasChanged();
    }

    /// <summary>
    /// Closes the dialog as cancelled. The edits in the local fields are dropped and Terminal is
    /// left untouched.
    /// </summary>
    private void Cancel() => MudDialog.Cancel();

    /// <summary>
    /// Copies every edited value onto Terminal in one step. Each printer's terminal id and name
    /// come from the same selected object, so the pair always changes together, and a null
    /// selection sets both to null.
    /// </summary>
    private void Confirm()
    {
        Terminal.LabelPrinterTerminalId = SelectedLabelTerminalPrinter?.TerminalId;
        Terminal.LabelPrinter = SelectedLabelTerminalPrinter?.Name;
        Terminal.DocumentPrinterTerminalId = SelectedDocumentTerminalPrinter?.TerminalId;
        Terminal.DocumentPrinter = SelectedDocumentTerminalPrinter?.Name;
        Terminal.LabelReport = LabelReport;
        Terminal.LabelNumCopies = LabelNumCopies;
        Terminal.DocumentReport = DocumentReport;
        Terminal.DocumentNumCopies = DocumentNumCopies;
        // The dialog's result is the same Terminal instance that came in as the parameter, now
        // carrying the edited values.
        MudDialog.Close(DialogResult.Ok(Terminal));
    }

}
