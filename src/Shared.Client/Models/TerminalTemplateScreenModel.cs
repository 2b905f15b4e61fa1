/*
 * Wraps a TerminalTemplateScreen for binding. SortOrder writes through to the entity, and setting
 * TerminalScreen also updates TerminalScreenId. TerminalTemplateModel adds and removes the entity
 * returned by GetTerminalTemplateScreen.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class TerminalTemplateScreenModel : ObservableValidator
{
    private readonly TerminalTemplateScreen _terminalTemplateScreen;

    public TerminalTemplateScreenModel()
    {
        _terminalTemplateScreen = new TerminalTemplateScreen();
    }

    public TerminalTemplateScreenModel(TerminalTemplateScreen terminalTemplateScreen)
    {
        // Keeps the reference, so changes here show up in the entity held by the owning template's
        // list.
        _terminalTemplateScreen = terminalTemplateScreen;
    }


    public TerminalTemplateScreen GetTerminalTemplateScreen()
    {
        return _terminalTemplateScreen;
    }

    public Guid? Id => _terminalTemplateScreen.Id;
    public Guid? TerminalTemplateId => _terminalTemplateScreen.TerminalTemplateId;
    public Guid? TerminalScreenId => _terminalTemplateScreen.TerminalScreenId;

    public int SortOrder
    {
        get => _terminalTemplateScreen.SortOrder;
        set => SetProperty(_terminalTemplateScreen.SortOrder, value, _terminalTemplateScreen, (u, n) => u.SortOrder = n);
    }

    public TerminalScreen? TerminalScreen
    {
        get => _terminalTemplateScreen.TerminalScreen;
        set
        {
            SetProperty(_terminalTemplateScreen.TerminalScreen, value, _terminalTemplateScreen, (u, n) => u.TerminalScreen = n);
            // The id follows the screen, and null clears it. Unlike the pattern in TerminalModel,
            // the second notification is raised under TerminalScreenId, so bindings to the id
            // refresh on their own.
            SetProperty(_terminalTemplateScreen.TerminalScreenId, value?.Id, _terminalTemplateScreen, (u, n) => u.TerminalScreenId = n, nameof(TerminalScreenId));
        }
    }


}
