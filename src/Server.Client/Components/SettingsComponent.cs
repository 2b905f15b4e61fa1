/*
 * Renders a dark panel that covers its positioned container, with a manual barcode text field and
 * a terminal settings button. The field is two-way bound to BarcodeText: on change it stores the
 * new value locally and raises BarcodeTextChanged, which lets a parent use bind syntax. Every key
 * release in the field is forwarded unchanged to OnBarcodeKeyDown. The button hands its click
 * straight to OnTerminalSettingsClick. Unmatched attributes are spread onto the outer div.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Client.Components
{
    public class SettingsComponent : ComponentBase
    {

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        __builder.OpenElement(0, "div");
        // The class and style set next come after the caller's attributes, so they override any
        // class or style the caller passes.
        __builder.AddMultipleAttributes(1, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(AdditionalAttributes));
        __builder.AddAttribute(2, "class", "absolute");
        // With all four offsets at 0, the absolute div stretches over its nearest positioned
        // ancestor, and z-index 500 stacks it above lower content.
        __builder.AddAttribute(3, "style", "left:0; top:0; right: 0; bottom: 0; background:#1F2937; z-index: 500; padding: 10px");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "d-flex flex-column gap-4");
        __builder.OpenElement(6, "div");
            __builder.AddMarkupContent(7, "<label style=\"color: #E5E7EB\">Codigo barras manual</label>\r\n            ");
            __builder.OpenElement(8, "input");
                // The handler is wired to keyup, not keydown. BarcodeText changes only through the
                // onchange binder, not per keystroke, so during a keyup the parameter can still
                // hold the last committed value.
                __builder.AddAttribute(9, "onkeyup", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, HandleBarcodeKeyDown));
                __builder.AddAttribute(10, "type", "text");
                __builder.AddAttribute(11, "style", "width: 100%; border: 1px solid #4B5563; padding: 4px ; background: #4B5563; color: #E5E7EB");
                __builder.AddAttribute(12, "value", global::Microsoft.AspNetCore.Components.BindConverter.FormatValue(BarcodeText));
                // The binder first updates the local copy and then notifies the parent. If no
                // parent binds, BarcodeTextChanged is the default callback and invoking it does
                // nothing. The next time the parent renders, BarcodeText is reset to whatever the
                // parent passes.
                __builder.AddAttribute(13, "onchange", global::Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => { BarcodeText = __value; return BarcodeTextChanged.InvokeAsync(__value); }, BarcodeText));
                // Marks value as changed by the browser itself, so re-render diffing compares
                // against the live field content.
                __builder.SetUpdatesAttributeName("value");
            __builder.CloseElement(); // input
        __builder.CloseElement(); // div
            __builder.AddMarkupContent(14, "\r\n        ");
            __builder.OpenElement(15, "div");
                __builder.OpenComponent<global::MudBlazor.MudButton>(16);
                    // The parent's callback becomes the button's OnClick as is, so clicks reach
                    // the parent without passing through this component.
                    __builder.AddComponentParameter(17, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnTerminalSettingsClick)));
                    __builder.AddAttribute(18, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        __builder2.AddMarkupContent(19, "Definições de Terminal");
                    }
                    ));
                __builder.CloseComponent();
            __builder.CloseElement(); // div
            __builder.CloseElement();
            __builder.CloseElement();
        }
        [Parameter] public required string BarcodeText { get; set; }
        [Parameter] public EventCallback<string> BarcodeTextChanged { get; set; }
        [Parameter] public required EventCallback<KeyboardEventArgs> OnBarcodeKeyDown { get; set; }
        [Parameter] public required EventCallback<MouseEventArgs> OnTerminalSettingsClick { get; set; }

        /// <summary>
        /// Registered with this component as receiver, so once the parent's handler finishes, this
        /// component re-renders as well.
        /// </summary>
        private async Task HandleBarcodeKeyDown(KeyboardEventArgs e)
        {
            await OnBarcodeKeyDown.InvokeAsync(e);
        }

        [Inject] private IJSRuntime JSRuntime { get; set; } = null!;


        [Inject] private IDialogService DialogService { get; set; } = null!;

        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; } = new Dictionary<string, object>();

    }
}
