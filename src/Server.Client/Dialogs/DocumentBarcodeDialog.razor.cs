/*
 * Finishes a transport document found by a scanned barcode. While the dialog is open, text from
 * LayoutService's text-input event is looked up as a barcode, and a found document that is not
 * already finished has its status set to "finished". The handler is subscribed in
 * OnInitializedAsync and removed in Dispose, so input stops reaching the dialog once it is
 * disposed. Each outcome is reported in a filled snackbar. Success or an error closes the dialog,
 * while a missing or already finished document leaves it open for another scan.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Server.Client.Services;
using Shared;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Dialogs;

public partial class DocumentBarcodeDialog : IDisposable
{
    [CascadingParameter] IMudDialogInstance MudDialog { get; set; }

    private void Cancel() => MudDialog.Close(DialogResult.Cancel());

    [Inject]
    private ISnackbar snackbar { get; set; }
    [Inject]
    private IDocumentService documentService { get; set; }
    [Inject]
    private LayoutService layoutService { get; set; }

    protected override async Task OnInitializedAsync()
    {
        layoutService.OnTextInputAction += HandleTextInput;
    }

    private async void HandleTextInput(string text) => await ParseText(text);

    public void Dispose() => layoutService.OnTextInputAction -= HandleTextInput;

    private async Task ParseText(string text)
    {
        try
        {
            // Asks for the DocumentStatus navigation with the lookup, so its Code can be read in
            // the check below.
            var include = new string[] { nameof(Document.DocumentStatus) };
            var document = await documentService.FindByBarcodeAsync(text, include);

            if (document == null)
            {
                snackbar.Add("Documento não encontrado", Severity.Error, config => { config.SnackbarVariant = Variant.Filled; });
                return;
            }

            if (document.DocumentStatus.Code == "finished")
            {
                snackbar.Add("Transporte já concluído", Severity.Warning, config => { config.SnackbarVariant = Variant.Filled; });
                return;
            }

            await documentService.SetDocumentStatusAsync(document.Id.Value, "finished");
            snackbar.Add("Documento lido, transporte concluido", Severity.Success, config => { config.SnackbarVariant = Variant.Filled; });

            MudDialog.Close();
        }
        catch (Exception ex)
        {
            // Walks down to the innermost exception, so the snackbar shows the root cause's
            // message rather than that of a wrapping exception.
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            snackbar.Add("Erro: " + ex.Message, Severity.Error, config => { config.SnackbarVariant = Variant.Filled; });
            MudDialog.Close();
        }
    }
}
