/*
 * A dialog of five checkboxes bound to the boolean properties Parameter1 to Parameter5 of
 * DummyQualityControlModel, which closes with that model as an Ok result when confirmed. Each
 * checkbox's change callback writes straight into the same model instance that Confirm returns, so
 * edits land in that object as soon as they are made. There is no cancel button in this dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Server.Client.Models;

namespace Server.Client.Dialogs
{
    public class QualityControlDialog : ComponentBase
    {
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }

        [Parameter]
        public DummyQualityControlModel DummyQualityControlModel { get; set; } = new DummyQualityControlModel();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
            builder.AddComponentParameter(2, "DialogContent", (RenderFragment)(content =>
            {
                AddParameterCheckBox(content, 0, "Parametro 1", DummyQualityControlModel.Parameter1, value => DummyQualityControlModel.Parameter1 = value);
                AddParameterCheckBox(content, 1, "Parametro 2", DummyQualityControlModel.Parameter2, value => DummyQualityControlModel.Parameter2 = value);
                AddParameterCheckBox(content, 2, "Parametro 3", DummyQualityControlModel.Parameter3, value => DummyQualityControlModel.Parameter3 = value);
                AddParameterCheckBox(content, 3, "Parametro 4", DummyQualityControlModel.Parameter4, value => DummyQualityControlModel.Parameter4 = value);
                AddParameterCheckBox(content, 4, "Parametro 5", DummyQualityControlModel.Parameter5, value => DummyQualityControlModel.Parameter5 = value);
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

        /// <summary>
        /// Emits one bound checkbox; the outer sequence picks the slot and setValue writes the new
        /// state back into the model.
        /// </summary>
        private void AddParameterCheckBox(RenderTreeBuilder builder, int sequence, string label, bool value, Action<bool> setValue)
        {
            // The region scopes the inner sequence numbers 0 to 3, so every call can reuse them
            // while the outer sequence 0 to 4 tells the five checkboxes apart.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudCheckBox<bool>>(0);
            builder.AddComponentParameter(1, "Label", label);
            builder.AddComponentParameter(2, "Value", value);
            // Receiver is this, so after setValue runs the dialog re-renders and the checkbox
            // shows the updated model value.
            builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }


        void Confirm()
        {
            MudDialog.Close(DialogResult.Ok(DummyQualityControlModel));
        }
    }
}
