/*
 * A dialog in which the user picks one terminal from those whose terminal type code is "handheld",
 * returning it when confirmed. On initialisation it subscribes to EntitiesChangedEvent<Terminal>
 * on the entity event store and then loads the list. Each such event reloads the list on the
 * component's dispatcher, and any failure is shown as an error snackbar. Dispose removes the same
 * handler. The MudSelect binding keeps the choice in selectedTerminal, and Confirm does nothing
 * until one has been picked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Server.Client.Services;
using Shared.Data.Entities;
using Shared.Data.Filters;
using System.Threading.Tasks;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.Generic;

namespace Server.Client.Dialogs
{
    public class SelectTerminalDialog : ComponentBase, IDisposable
    {
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
            builder.AddComponentParameter(2, "Style", "height: 100%; max-height: 400px;margin:10px; background-color: #1F2937; color: #E5E7EB !important");
            builder.AddComponentParameter(3, "ContentClass", "d-flex align-center justify-center");
            builder.AddComponentParameter(4, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudSelect<Terminal>>(0);
                content.AddComponentParameter(1, "Label", "Terminal");
                content.AddComponentParameter(2, "Style", "color: white");
                content.AddComponentParameter(3, "Value", selectedTerminal);
                content.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<Terminal>(this, value => { selectedTerminal = value; }));
                content.AddComponentParameter(5, "ChildContent", (RenderFragment)(items =>
                {
                    // Items are built from whatever list terminals holds at render time, so
                    // replacing the list in RefreshTerminals rebuilds the options.
                    foreach (var terminal in terminals)
                    {
                        items.OpenComponent<MudSelectItem<Terminal>>(0);
                        items.AddComponentParameter(1, "Style", "color: white");
                        items.AddComponentParameter(2, "Value", terminal);
                        items.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, terminal.Name)));
                        items.CloseComponent();
                    }
                }));
                content.CloseComponent();
            }));
            builder.AddComponentParameter(5, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenElement(0, "div");
                actions.AddAttribute(1, "class", "justify-center");
                actions.OpenComponent<MudButton>(2);
                actions.AddComponentParameter(3, "Color", Color.Primary);
                actions.AddComponentParameter(4, "Style", "background-color: #374151; color: #E5E7EB; margin: 0 auto");
                actions.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
                actions.AddComponentParameter(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Confirmar")));
                actions.CloseComponent();
                actions.CloseElement();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Registering before the first load means a change raised while that load is running
            // still causes a refresh.
            entityEventStore.RegisterHandler<EntitiesChangedEvent<Terminal>>(HandleTerminalsChanged);
            await RefreshTerminals();
        }

        /// <summary>
        /// async void to fit the handler signature; its exceptions cannot be awaited by the event
        /// store, so they are caught here and shown as an error snackbar.
        /// </summary>
        private async void HandleTerminalsChanged(EntitiesChangedEvent<Terminal> evt)
        {
            try
            {
                // InvokeAsync moves the refresh onto the component's dispatcher, because the event
                // can be raised outside the render context.
                await InvokeAsync(RefreshTerminals);
            }
            catch (Exception ex)
            {
                snackbar.Add("Erro: " + ex.Message, Severity.Error, c => c.SnackbarVariant = Variant.Filled);
            }
        }

        /// <summary>
        /// Unregisters the same method group that was registered, so the store no longer calls into
        /// this component once the framework disposes it.
        /// </summary>
        public void Dispose() => entityEventStore.UnregisterHandler<EntitiesChangedEvent<Terminal>>(HandleTerminalsChanged);

        [Inject] IEntityEventStore entityEventStore { get; set; }

        [Inject] ISnackbar snackbar { get; set; }

        private List<Terminal> terminals = new();
        [Inject] ITerminalService terminalService { get; set; }
        [Inject] LayoutService layoutService { get; set; }


        /// <summary>
        /// Replaces the list and then calls StateHasChanged, which is needed when this runs from
        /// the event handler rather than from a lifecycle method.
        /// </summary>
        protected async Task RefreshTerminals()
        {
            terminals = await terminalService.GetByTerminalTypeCodeAsync("handheld");
            StateHasChanged();
        }




        Terminal selectedTerminal;

        void Confirm()
        {
            // With nothing chosen, Confirm returns silently and the dialog stays open.
            if (selectedTerminal == null)
            {
                return;
            }

            Console.WriteLine("selectedTerminal: " + selectedTerminal.Name);
            MudDialog.Close(DialogResult.Ok(selectedTerminal));
        }
    }


}
