/*
 * Wraps a BOM entity and exposes its lines as an observable collection of BOMLineModel wrappers
 * that stays mirrored onto the entity's own line list. Init fills the collection from the entity
 * and only then subscribes to CollectionChanged, so later adds, removes and resets made through
 * Lines are applied to the entity that GetBOM returns.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System;
using System.Collections.ObjectModel;

namespace Shared.Client.Models;

public partial class BOMModel : ObservableValidator
{
    private readonly BOM _bom;

    public ObservableCollection<BOMLineModel> Lines { get; } = new();

    public BOMModel()
    {
        _bom = new BOM();
        Init();
    }

    public BOMModel(BOM bom)
    {
        _bom = bom;
        Init();
    }

    private void Init()
    {
        Lines.Clear();
        foreach (var line in _bom.Lines ?? [])
        {
            Lines.Add(new BOMLineModel(line));
        }
        // Subscribing after the fill keeps the initial lines from being added to the entity list a
        // second time.
        Lines.CollectionChanged += Lines_CollectionChanged;
    }

    private void Lines_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // A BOM loaded without a line list gets one created on its first change.
        if (_bom.Lines == null)
            _bom.Lines = new System.Collections.Generic.List<BOMLine>();

        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            _bom.Lines.Clear();

        if (e.NewItems != null)
        {
            // Each wrapper's own entity instance is what gets added or removed, so the entity list
            // holds the same objects the wrappers edit.
            foreach (BOMLineModel newItem in e.NewItems)
            {
                _bom.Lines.Add(newItem.GetBOMLine());
            }
        }

        if (e.OldItems != null)
        {
            foreach (BOMLineModel oldItem in e.OldItems)
            {
                _bom.Lines.Remove(oldItem.GetBOMLine());
            }
        }
    }

    public BOM GetBOM() => _bom;

    #region Properties

    public Guid? Id => _bom.Id;

    public string? Name
    {
        get => _bom.Name;
        set => SetProperty(_bom.Name, value, _bom, (u, n) => u.Name = n);
    }

    public int FreshEggQuantity
    {
        get => _bom.FreshEggQuantity;
        set => SetProperty(_bom.FreshEggQuantity, value, _bom, (u, n) => u.FreshEggQuantity = n);
    }

    public int BaseQuantity
    {
        get => _bom.BaseQuantity;
        set => SetProperty(_bom.BaseQuantity, value, _bom, (u, n) => u.BaseQuantity = n);
    }

    public Guid? ActivityStatusId => _bom.ActivityStatusId;

    public Guid? ProductId => _bom.ProductId;

    public ActivityStatus? ActivityStatus
    {
        get => _bom.ActivityStatus;
        set
        {
            // A null status also clears ActivityStatusId, keeping the two in step.
            SetProperty(_bom.ActivityStatus, value, _bom, (u, n) => u.ActivityStatus = n);
            SetProperty(_bom.ActivityStatusId, value?.Id, _bom, (u, n) => u.ActivityStatusId = n);
        }
    }

    #endregion
}
