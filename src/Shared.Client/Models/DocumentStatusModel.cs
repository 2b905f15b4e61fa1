/*
 * Wraps a DocumentStatus entity for binding: getters read it, and setters write straight into it,
 * raising change notifications only when the value differs.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class DocumentStatusModel(DocumentStatus documentStatus) : ObservableValidator
{

    /// <summary>
    /// With no entity given, a fresh DocumentStatus is wrapped, so edits fill in a new record.
    /// </summary>
    public DocumentStatusModel() : this(new DocumentStatus()) {}

    public DocumentStatus GetDocumentStatus() => documentStatus;

    public Guid? Id => documentStatus.Id;

    public string? Code 
    {
        get => documentStatus.Code;
        set => SetProperty(documentStatus.Code, value, documentStatus, (u, n) => u.Code = n);
    }

    public string? Description 
    {
        get => documentStatus.Description;
        set => SetProperty(documentStatus.Description, value, documentStatus, (u, n) => u.Description = n);
    }
}
