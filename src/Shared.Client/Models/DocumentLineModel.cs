/*
 * Wraps a DocumentLine entity in an observable, validating model for client binding. Scalar
 * properties read from the wrapped entity and write straight through to it via SetProperty,
 * raising change notifications. The allocation collection is mirrored: the constructor builds one
 * DocumentLineAllocationModel per entity allocation, then subscribes so later adds, removes and
 * resets on the observable collection are replayed onto the entity's list. Setting Product or UOM
 * also fills their dependent fields. GetDocumentLine returns the same entity instance the model
 * edits.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public partial class DocumentLineModel : ObservableValidator
{
    /// <summary>
    /// Both constructor paths reassign this in the entity constructor, so the instance created here
    /// is replaced.
    /// </summary>
    DocumentLine _documentLine = new DocumentLine();
    public DocumentLineModel() : this(new DocumentLine()) { }

    /// <summary>
    /// Held only on the model and never written to the entity.
    /// </summary>
    [ObservableProperty]
    bool isSelected = false;

    /// <summary>
    /// Get-only, so the CollectionChanged subscription made in the constructor stays attached for
    /// the model's lifetime.
    /// </summary>
    public ObservableCollection<DocumentLineAllocationModel> DocumentLineAllocations { get; } = new ObservableCollection<DocumentLineAllocationModel>();

    public DocumentLineModel(DocumentLine documentLine)
        : base()
    {
        _documentLine = documentLine;
        DocumentLineAllocations.Clear();

        // A null entity list counts as empty here; the entity keeps its null list until the first
        // collection change.
        foreach (var allocation in _documentLine.DocumentLineAllocations ?? new List<DocumentLineAllocation>())
        {
            DocumentLineAllocations.Add(new DocumentLineAllocationModel(allocation));
        }

        // Subscribing only after the initial fill keeps those adds from being echoed back into the
        // entity's list, which would duplicate every allocation.
        DocumentLineAllocations.CollectionChanged += DocumentLineAllocations_CollectionChanged;
    }

    public DocumentLine GetDocumentLine() => _documentLine;

    void DocumentLineAllocations_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // The entity list is created lazily on the first change if it is still null.
        if (_documentLine.DocumentLineAllocations == null)
        {
            _documentLine.DocumentLineAllocations = new List<DocumentLineAllocation>();
        }

        // A Reset carries no old items, so the entity list has to be cleared wholesale to match;
        // ObservableCollection.Clear raises Reset.
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            _documentLine.DocumentLineAllocations.Clear();
        }

        // New items are appended, so the entity's order follows insertion history rather than the
        // model's indexes. For a Replace or Move, both NewItems and OldItems are set, so the add
        // happens here and the removal below.
        if (e.NewItems != null)
        {
            foreach (DocumentLineAllocationModel item in e.NewItems)
            {
                _documentLine.DocumentLineAllocations.Add(item.GetDocumentLineAllocation());
            }
        }

        if (e.OldItems != null)
        {
            foreach (var item in e.OldItems)
            {
                // List.Remove drops only the first match and returns false without error when
                // nothing matches.
                _documentLine.DocumentLineAllocations.Remove(((DocumentLineAllocationModel)item).GetDocumentLineAllocation());
            }
        }
    }
    public Guid? Id => _documentLine.Id;

    public Guid? DocumentId
    {
        get => _documentLine.DocumentId;
        // This SetProperty overload writes through the callback and raises notifications only when
        // the new value differs from the old one under the default equality comparer.
        set => SetProperty(_documentLine.DocumentId, value, _documentLine, (u, n) => u.DocumentId = n);
    }

    public string? LineType
    {
        get => _documentLine.LineType;
        set => SetProperty(_documentLine.LineType, value, _documentLine, (u, n) => u.LineType = n);
    }

    public int LineNumber
    {
        get => _documentLine.LineNumber;
        set => SetProperty(_documentLine.LineNumber, value, _documentLine, (u, n) => u.LineNumber = n);
    }

    public Guid? OriginDocumentId
    {
        get => _documentLine.OriginDocumentId;
        set => SetProperty(_documentLine.OriginDocumentId, value, _documentLine, (u, n) => u.OriginDocumentId = n);
    }

    public int OriginDocumentLineNumber
    {
        get => _documentLine.OriginDocumentLineNumber;
        set => SetProperty(_documentLine.OriginDocumentLineNumber, value, _documentLine, (u, n) => u.OriginDocumentLineNumber = n);
    }

    public Guid? OriginDocumentLineId
    {
        get => _documentLine.OriginDocumentLineId;
        set => SetProperty(_documentLine.OriginDocumentLineId, value, _documentLine, (u, n) => u.OriginDocumentLineId = n);
    }

    public Guid? ProductId
    {
        get => _documentLine.ProductId;
        set => SetProperty(_documentLine.ProductId, value, _documentLine, (u, n) => u.ProductId = n);
    }

    public string? Description
    {
        get => _documentLine.Description;
        set => SetProperty(_documentLine.Description, value, _documentLine, (u, n) => u.Description = n);
    }

    public string? ProductReference
    {
        get => _documentLine.ProductReference;
        set => SetProperty(_documentLine.ProductReference, value, _documentLine, (u, n) => u.ProductReference = n);
    }

    public double OrderedQuantity
    {
        get => _documentLine.OrderedQuantity;
        set => SetProperty(_documentLine.OrderedQuantity, value, _documentLine, (u, n) => u.OrderedQuantity = n);
    }

    public double Quantity
    {
        get => _documentLine.Quantity;
        set => SetProperty(_documentLine.Quantity, value, _documentLine, (u, n) => u.Quantity = n);
    }

    public Guid? UOMId
    {
        get => _documentLine.UOMId;
        set => SetProperty(_documentLine.UOMId, value, _documentLine, (u, n) => u.UOMId = n);
    }

    public string? UOMName
    {
        get => _documentLine.UOMName;
        set => SetProperty(_documentLine.UOMName, value, _documentLine, (u, n) => u.UOMName = n);
    }

    public string? UOMAbbreviation
    {
        get => _documentLine.UOMAbbreviation;
        set => SetProperty(_documentLine.UOMAbbreviation, value, _documentLine, (u, n) => u.UOMAbbreviation = n);
    }

    public string? SSCC
    {
        get => _documentLine.SSCC;
        set => SetProperty(_documentLine.SSCC, value, _documentLine, (u, n) => u.SSCC = n);
    }

    public string? GTIN
    {
        get => _documentLine.GTIN;
        set => SetProperty(_documentLine.GTIN, value, _documentLine, (u, n) => u.GTIN = n);
    }

    public Document? Document
    {
        get => _documentLine.Document;
        set => SetProperty(_documentLine.Document, value, _documentLine, (u, n) => u.Document = n);
    }

    public DocumentLine? OriginDocumentLine
    {
        get => _documentLine.OriginDocumentLine;
        set => SetProperty(_documentLine.OriginDocumentLine, value, _documentLine, (u, n) => u.OriginDocumentLine = n);
    }

    public Product? Product
    {
        get => _documentLine.Product;
        set
        {
            // The dependent fields below are set even when Product is unchanged; each setter
            // notifies only if its own value changes. A null product clears the IDs but leaves
            // Description and ProductReference as empty strings.
            SetProperty(_documentLine.Product, value, _documentLine, (u, n) => u.Product = n);
            ProductId = value?.Id;
            Description = value?.Name ?? "";
            ProductReference = value?.Reference ?? "";
            UOM = value?.UOM ?? null;
            // This runs after the UOM setter has written UOM.Id, so the final UOMId is the
            // product's UOMId.
            UOMId = value?.UOMId;
        }
    }

    public UOM? UOM
    {
        get => _documentLine.UOM;
        set
        {
            SetProperty(_documentLine.UOM, value, _documentLine, (u, n) => u.UOM = n);
            UOMId = value?.Id;
            // A null UOM gives an empty UOMName; UOMAbbreviation is never updated here.
            UOMName = value?.Name ?? "";
        }
    }

    /// <summary>
    /// Does nothing without a product; otherwise only allocations that have a Lot are asked to
    /// regenerate their code.
    /// </summary>
    public void RegenerateLotCodes()
    {
        if (Product == null)
            return;

        foreach (var item in DocumentLineAllocations)
        {
            if (item.Lot != null)
                item.RegenerateLotCode();
        }
    }
}
