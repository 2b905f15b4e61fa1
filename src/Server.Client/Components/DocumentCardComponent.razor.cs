/*
 * Declares the inputs of a card component: a required Document, an injected MudBlazor dialog
 * service, and a dictionary that captures any unmatched attributes.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Shared.Data.Entities;

namespace Server.Client.Components;

public partial class DocumentCardComponent
{
    [Parameter]
    public required Document Document { get; set; }
    
    [Inject]
    
    private IDialogService DialogService { get; set; } = null!;
    
    [Parameter(CaptureUnmatchedValues = true)]
    public Dictionary<string, object> AdditionalAttributes { get; set; } = [];
}
