/*
 * Wraps a Terminal entity so a view can bind to it and edit it. Each settable property reads from
 * the entity and writes back to it through SetProperty, which raises a change notification only
 * when the value differs. Navigation setters keep the matching id on the entity in step. Setting
 * TerminalType also re-raises the capability flags, which are worked out from the type's Code.
 * IsConnected is kept on the model only and is not stored on the entity.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public partial class TerminalModel : ObservableValidator
{
    /// <summary>
    /// The toolkit generates an IsConnected property from this field, with change notification. The
    /// value is not written to the Terminal entity.
    /// </summary>
    [ObservableProperty]
    public bool isConnected;
    
    /// <summary>
    /// Every property edit goes to this one instance, so GetTerminal returns the entity with all
    /// changes applied.
    /// </summary>
    private Terminal _terminal { get; set; }
    public Terminal GetTerminal()
    {
        return _terminal;
    }

    /// <summary>
    /// Starts from a blank Terminal, for creating a new record.
    /// </summary>
    public TerminalModel()
    {
        _terminal = new Terminal();
    }

    /// <summary>
    /// Keeps the given reference rather than a copy, so edits made through the model change the
    /// caller's object.
    /// </summary>
    public TerminalModel(Terminal terminal)
    {
        _terminal = terminal;
    }
    

    public Guid? Id => _terminal.Id;
    
    public string? Name    
    {
        get => _terminal.Name;
        // SetProperty compares the old and new values. If they are equal, nothing is written and
        // no event is raised. Otherwise the lambda stores the value on the entity and
        // PropertyChanged is raised for Name.
        set => SetProperty(_terminal.Name, value, _terminal, (t,n) => t.Name = n);
    }
    
    public string Code    
    {
        get => _terminal.Code;
        set => SetProperty(_terminal.Code, value, _terminal, (t,n) => t.Code = n);
    }
    
    public string LabelPrinter    
    {
        get => _terminal.LabelPrinter;
        set => SetProperty(_terminal.LabelPrinter, value, _terminal, (t,n) => t.LabelPrinter = n);
    }
    
    public string LabelReport    
    {
        get => _terminal.LabelReport;
        set => SetProperty(_terminal.LabelReport, value, _terminal, (t,n) => t.LabelReport = n);
    }
    
    public string DocumentPrinter    
    {
        get => _terminal.DocumentPrinter;
        set => SetProperty(_terminal.DocumentPrinter, value, _terminal, (t,n) => t.DocumentPrinter = n);
    }
    
    public string DocumentReport    
    {
        get => _terminal.DocumentReport;
        set => SetProperty(_terminal.DocumentReport, value, _terminal, (t,n) => t.DocumentReport = n);
    }
    
    public int LabelNumCopies    
    {
        // Reads are clamped to at least 1, so a stored 0 or -3 shows as 1. The setter compares
        // against the raw stored value, so setting 1 over a stored 0 still writes and notifies.
        get => Math.Max(1, _terminal.LabelNumCopies);
        set => SetProperty(_terminal.LabelNumCopies, value, _terminal, (t, n) => t.LabelNumCopies = n);
    }

    public int DocumentNumCopies
    {
        get => Math.Max(1, _terminal.DocumentNumCopies);
        set => SetProperty(_terminal.DocumentNumCopies, value, _terminal, (t, n) => t.DocumentNumCopies = n);
    }
    
    /// <summary>
    /// These ids are read-only here and change only through the matching navigation setters below.
    /// </summary>
    public Guid? LabelPrinterTerminalId => _terminal.LabelPrinterTerminalId;
    public Guid? DocumentPrinterTerminalId => _terminal.DocumentPrinterTerminalId;
    public Guid? LocationId => _terminal.LocationId;
    public Guid? SeriesId => _terminal.SeriesId;
    public Guid? TerminalTemplateId => _terminal.TerminalTemplateId;
    public Guid? TerminalTypeId => _terminal.TerminalTypeId;
    
    public bool Active
    {
        get => _terminal.Active;
        set => SetProperty(_terminal.Active, value, _terminal,(u, n) => u.Active = n);
    }
    
    public Location? Location
    {
        get => _terminal.Location;
        set
        {
            // The first call stores the object. The second copies its Id into LocationId, and null
            // clears it. The second call notifies under the name Location, so no separate
            // LocationId event is raised.
            SetProperty(_terminal.Location, value, _terminal,(u, n) => u.Location = n);
            SetProperty(_terminal.LocationId, value?.Id, _terminal,(u, n) => u.LocationId = n, nameof(Location));
        } 
    }
    
    public Series? Series
    {
        get => _terminal.Series;
        set
        {
            SetProperty(_terminal.Series, value, _terminal,(u, n) => u.Series = n);
            SetProperty(_terminal.SeriesId, value?.Id, _terminal,(u, n) => u.SeriesId = n, nameof(Series));
        } 
    }
    
    public Terminal? LabelPrinterTerminal
    {
        get => _terminal.LabelPrinterTerminal;
        set
        {
            SetProperty(_terminal.LabelPrinterTerminal, value, _terminal,(u, n) => u.LabelPrinterTerminal = n);
            // As with Location, the navigation object and its id are set together, so the two stay
            // consistent.
            SetProperty(_terminal.LabelPrinterTerminalId, value?.Id, _terminal,(u, n) => u.LabelPrinterTerminalId = n, nameof(LabelPrinterTerminal));
        } 
    }
    
    public Terminal? DocumentPrinterTerminal
    {
        get => _terminal.DocumentPrinterTerminal;
        set
        {
            SetProperty(_terminal.DocumentPrinterTerminal, value, _terminal,(u, n) => u.DocumentPrinterTerminal = n);
            SetProperty(_terminal.DocumentPrinterTerminalId, value?.Id, _terminal,(u, n) => u.DocumentPrinterTerminalId = n, nameof(DocumentPrinterTerminal));
        } 
    }
    
    public TerminalTemplate? TerminalTemplate
    {
        get => _terminal.TerminalTemplate;
        set
        {
            SetProperty(_terminal.TerminalTemplate, value, _terminal,(u, n) => u.TerminalTemplate = n);
            SetProperty(_terminal.TerminalTemplateId, value?.Id, _terminal,(u, n) => u.TerminalTemplateId = n, nameof(TerminalTemplate));
        } 
    }
    
    public TerminalType? TerminalType
    {
        get => _terminal.TerminalType;
        set
        {
            SetProperty(_terminal.TerminalType, value, _terminal,(u, n) => u.TerminalType = n);
            SetProperty(_terminal.TerminalTypeId, value?.Id, _terminal,(u, n) => u.TerminalTypeId = n, nameof(TerminalType));
            // These flags are computed from TerminalType.Code and have no setters of their own.
            // They must be re-raised here, or bound controls keep showing the old type's flags.
            // They are raised even when the type did not change.
            OnPropertyChanged(nameof(RequiresLocation));
            OnPropertyChanged(nameof(SupportsTerminalTemplates));
            OnPropertyChanged(nameof(RequiresSeries));
            OnPropertyChanged(nameof(SupportsTouchInterface));
            OnPropertyChanged(nameof(IsHandheld));
        } 
    }

    /// <summary>
    /// True only for the codes "fixed" and "eggHouse". It is false when no type is set, because the
    /// null Code matches neither.
    /// </summary>
    public bool RequiresLocation =>
        TerminalType?.Code is "fixed" or "eggHouse";

    public bool SupportsTerminalTemplates =>
        TerminalType?.Code is "fixed" or "eggHouse";
    
    /// <summary>
    /// A null TerminalType gives a null Code, which is not "printServer", so this is true until a
    /// print server type is chosen.
    /// </summary>
    public bool RequiresSeries =>
        TerminalType?.Code is not "printServer";
    
    public bool SupportsTouchInterface =>
        TerminalType?.Code  is "fixed" or "eggHouse";
    
    public bool IsHandheld =>
        TerminalType?.Code is "handheld";
    
}
