/*
 * Mirrors a TerminalTemplate's screen list as an observable collection of screen models. Once
 * built, adding, removing or clearing items in that collection is copied to the entity's list,
 * using the entity each model wraps. The entity itself is returned from GetTerminalTemplate.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class TerminalTemplateModel : ObservableValidator
{
    public ObservableCollection<TerminalTemplateScreenModel> TerminalTemplateScreens { get; } = [];
    
    private readonly TerminalTemplate _terminalTemplate;

    public TerminalTemplateModel() : this(new TerminalTemplate())
    {
    }

    public TerminalTemplateModel(TerminalTemplate terminalTemplate)
    {
        _terminalTemplate = terminalTemplate;

        TerminalTemplateScreens.Clear();
        // A null screen list on the entity is treated as empty.
        foreach (var ttc in _terminalTemplate.TerminalTemplateScreens ?? [])
        {
            TerminalTemplateScreens.Add(new TerminalTemplateScreenModel(ttc));
        }
        // The handler is attached only after the initial fill. Attaching it earlier would add
        // every existing screen to the entity's list a second time.
        TerminalTemplateScreens.CollectionChanged += TerminalTemplateScreens_CollectionChanged;
    }

    private void TerminalTemplateScreens_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // The entity's list is created on first change if it was null.
        _terminalTemplate.TerminalTemplateScreens ??= [];

        // Clear on an ObservableCollection raises Reset without OldItems, so the entity's list has
        // to be emptied directly here.
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        {
            _terminalTemplate.TerminalTemplateScreens.Clear();
        }

        // Replace supplies both NewItems and OldItems, so the new entity is added before the old
        // one is removed.
        if (e.NewItems != null)
        {
            foreach (TerminalTemplateScreenModel newItem in e.NewItems)
            {
                _terminalTemplate.TerminalTemplateScreens.Add(newItem.GetTerminalTemplateScreen());
            }
        }

        if (e.OldItems != null)
        {
            foreach (TerminalTemplateScreenModel oldItem in e.OldItems)
            {
                // Removes the entity object that each departing model wraps.
                _terminalTemplate.TerminalTemplateScreens.Remove(oldItem.GetTerminalTemplateScreen());
            }
        }
    }


    public TerminalTemplate GetTerminalTemplate()
    {
        return _terminalTemplate;
    }

    public Guid? Id => _terminalTemplate.Id;

    public string Name
    {
        get => _terminalTemplate.Name;
        // Writes the name through to the wrapped template and notifies only on change.
        set => SetProperty(_terminalTemplate.Name, value, _terminalTemplate, (u, n) => u.Name = n);
    }
}
