/*
 * A dialog asking for a numeric quantity, starting at 1 unless the opener passes another value,
 * and closing with it as an Ok result when confirmed.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Server.Client.Models;

namespace Server.Client.Dialogs
{
    public class QuantityDialog : ComponentBase
    {
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }

        [Parameter]
        public double Quantity { get; set; } = 1;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
            builder.AddComponentParameter(2, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudTextField<double>>(0);
                content.AddComponentParameter(1, "AutoFocus", true);
                content.AddComponentParameter(2, "Label", "Quantidade");
                content.AddComponentParameter(3, "Value", Quantity);
                // Writes the parsed value back to Quantity; the next render passes it back in as
                // Value, keeping the field and the property in step.
                content.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<double>(this, value => { Quantity = value; }));
                content.CloseComponent();
            }));
            builder.AddComponentParameter(3, "DialogActions", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudButton>(0);
                actions.AddComponentParameter(1, "Color", Color.Primary);
                actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
                actions.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Confirmar")));
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        }


        void Confirm()
        {
            // The result is a boxed double; nothing here checks its range, so zero or negative
            // values are returned as entered.
            MudDialog.Close(DialogResult.Ok(Quantity));
        }
    }
}
