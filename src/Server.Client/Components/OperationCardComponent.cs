/*
 * Renders a flat card that shows the Count value in a badge centred over its top edge, with Name
 * as a heading below it. BuildRenderTree nests MudCard, MudCardContent, MudBadge and MudText. The
 * badge wraps a padded div that holds the name, so the badge overlaps that div. Name and Count are
 * read only while rendering, so a parent passing new values causes a re-render with them. Any
 * attributes the caller passes that match no parameter are spread onto the MudCard.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Services;

namespace Server.Client.Components
{
    public class OperationCardComponent : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The style block is emitted on every render. Its selectors target the global
            // .mud-badge classes, so while this card is on the page they restyle every MudBadge,
            // not only this one. The overlap rule puts the badge's bottom edge 35px below its
            // container's top; with a 40px height it sticks out 5px above.
            __builder.AddMarkupContent(0, "<style>\r\n    .mud-badge {\r\n        border-radius: 20px;\r\n        font-size: 16px;\r\n        height: 40px;\r\n        min-width: 40px;\r\n        padding: 4px 6px;\r\n     \r\n    }\r\n\r\n    .mud-badge.mud-theme-primary {\r\n        color: #E5E7EB !important;\r\n            background-color: #374151 !important;\r\n    }\r\n\r\n\r\n\r\n    .mud-badge.mud-badge-top.center.mud-badge-overlap {\r\n        bottom: calc(100% - 35px);\r\n    }\r\n</style>\r\n\r\n");
            __builder.OpenComponent<global::MudBlazor.MudCard>(1);
            // Caller attributes are added before Elevation and Class, and Blazor keeps the last
            // value for a duplicated name, so those two always override anything the caller
            // passes.
            __builder.AddMultipleAttributes(2, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(AdditionalAttributes));
            // Elevation 0 together with rounded-0 gives a card with no shadow and square corners.
            __builder.AddComponentParameter(3, "Elevation", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(0)));
            __builder.AddComponentParameter(4, "Class", "rounded-0");
            __builder.AddAttribute(5, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                __builder4.OpenComponent<global::MudBlazor.MudCardContent>(6);
                __builder4.AddComponentParameter(7, "Class", "d-flex justify-center flex-grow-1");
                __builder4.AddAttribute(8, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                    __builder5.OpenComponent<global::MudBlazor.MudBadge>(9);
                    __builder5.AddComponentParameter(10, "Color", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>(global::MudBlazor.Color.Primary)));
                    __builder5.AddComponentParameter(11, "Content", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Object>(Count)));
                    // TopCenter with Overlap places the badge over the middle of its child's top
                    // edge. The pt-12 padding on the inner div keeps the name text clear of it.
                    __builder5.AddComponentParameter(12, "Origin", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Origin>(global::MudBlazor.Origin.TopCenter)));
                    __builder5.AddComponentParameter(13, "Overlap", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(true)));
                    __builder5.AddAttribute(14, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                        __builder6.OpenElement(15, "div");
                        __builder6.AddAttribute(16, "class", "d-flex justify-center pt-12 text-center");
                        __builder6.OpenComponent<global::MudBlazor.MudText>(17);
                        __builder6.AddComponentParameter(18, "Typo", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Typo>(global::MudBlazor.Typo.h6)));
                        __builder6.AddAttribute(19, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                            // AddContent writes Name as text, so any markup characters in it are
                            // shown literally rather than parsed.
                            __builder7.AddContent(20, Name);
                        }
                        ));
                        __builder6.CloseComponent();
                        __builder6.CloseElement();
                    }
                    ));
                    __builder5.CloseComponent();
                }
                ));
                __builder4.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
        [Parameter] public required string Name { get; set; }
        [Parameter] public required int Count { get; set; }

        [Inject] private IDialogService DialogService { get; set; } = null!;

        /// <summary>
        /// This collects every attribute that matches no declared parameter, such as id or style,
        /// so it can be spread onto the card.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; } = new Dictionary<string, object>();
    }
}
