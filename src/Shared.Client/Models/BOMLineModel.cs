/*
 * Wraps a BOMLine entity for data binding: each setter writes straight through to the wrapped
 * entity via SetProperty, which assigns and raises change notification only when the value
 * differs, and GetBOMLine hands back that same entity for saving. The selection and phantom flags
 * live only on the model, not on the entity.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System;

namespace Shared.Client.Models;

public partial class BOMLineModel : ObservableValidator
{
    #region Properties

    [ObservableProperty]
    bool isSelected;

    [ObservableProperty]
    bool isPhantom;

    #endregion
}

public partial class BOMLineModel
{
    #region Properties

    private BOMLine _bomLine = new BOMLine();

    public BOMLine GetBOMLine() => _bomLine;

    public Guid? Id => _bomLine.Id;

    public Guid? BOMId
    {
        get => _bomLine.BOMId;
        set => SetProperty(_bomLine.BOMId, value, _bomLine, (u, n) => u.BOMId = n);
    }

    public int LineNumber
    {
        get => _bomLine.LineNumber;
        set => SetProperty(_bomLine.LineNumber, value, _bomLine, (u, n) => u.LineNumber = n);
    }

    public Guid? ProductId
    {
        get => _bomLine.ProductId;
        set => SetProperty(_bomLine.ProductId, value, _bomLine, (u, n) => u.ProductId = n);
    }

    public double ProductQuantity
    {
        get => _bomLine.ProductQuantity;
        set => SetProperty(_bomLine.ProductQuantity, value, _bomLine, (u, n) => u.ProductQuantity = n);
    }

    public Product? Product
    {
        get => _bomLine.Product;
        set
        {
            // Setting Product also copies its Id and UOM into ProductId and UOM through their own
            // setters, so each raises its own notification; assigning null clears both.
            SetProperty(_bomLine.Product, value, _bomLine, (u, n) => u.Product = n);
            ProductId = value?.Id;
            UOM = value?.UOM;
        }
    }

    public UOM? UOM
    {
        get => _bomLine.UOM;
        set => SetProperty(_bomLine.UOM, value, _bomLine, (u, n) => u.UOM = n);
    }

    #endregion

    #region Constructors

    public BOMLineModel()
        : this(new BOMLine())
    {
    }

    public BOMLineModel(BOMLine bomLine)
    {
        _bomLine = bomLine;
    }

    #endregion
}
