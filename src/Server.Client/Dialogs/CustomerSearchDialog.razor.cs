/*
 * Backs a dialog that pages through customers fetched from the server, filters them by a search
 * text and returns the chosen one. The table calls ServerReload for each page it needs. OnSearch
 * stores the text and forces a reload, so the next fetch uses it. Confirm closes the dialog with
 * the selected customer as its result and does nothing while no customer is selected.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Server.Client.Components;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Dialogs;

public partial class CustomerSearchDialog
{
    [Inject]
    private ICustomerService CustomerService { get; set; }

    public List<Customer> customers { get; set; } = new List<Customer>();
    public Customer? selectedCustomer { get; set; }
    MudTable<Customer> table;
    string searchString;
    private async Task<TableData<Customer>> ServerReload(TableState state, CancellationToken token)
    {
        // TableState.Page is zero-based, so adding one turns table page 0 into page 1 for the
        // service.
        var paginatedCustomers = await CustomerService.GetPaginatedAsync(state.Page + 1, state.PageSize, searchString);
        var page = paginatedCustomers.Items.ToArray();
        int totalItems = paginatedCustomers.TotalItems;

        return new TableData<Customer>() { TotalItems = totalItems, Items = page };
    }

    private Task OnSearch(string text)
    {
        searchString = text;
        return table.ReloadServerData();
    }

    private string SelectedRowClassFunc(Customer element, int rowNumber)
    {
        if (selectedCustomer != null && selectedCustomer == element)
        {
            return "selected";
        }
        else
        {
            return string.Empty;
        }
    }

    private void Cancel() => MudDialog.Cancel();

    private void Confirm()
    {
        if (selectedCustomer == null) return;
        MudDialog.Close(DialogResult.Ok(selectedCustomer));
    }

    [CascadingParameter] IMudDialogInstance MudDialog { get; set; }
}
