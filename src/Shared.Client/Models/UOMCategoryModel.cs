/*
 * Wraps a UOMCategory entity for binding. Its Name edits are written straight back to the same
 * instance, which is what GetUomCategory returns.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class UOMCategoryModel : ObservableValidator
{
    private readonly UOMCategory _uomCategory;

    public UOMCategoryModel()
    {
        _uomCategory = new UOMCategory();
    }

    public UOMCategoryModel(UOMCategory uomCategory)
    {
        _uomCategory = uomCategory;
    }

    public UOMCategory GetUomCategory()
    {
        return _uomCategory;
    }

    public Guid? Id => _uomCategory.Id;

    public string Name
    {
        get => _uomCategory.Name;
        // Stores the name on the entity and raises PropertyChanged only when it differs.
        set => SetProperty(_uomCategory.Name, value, _uomCategory, (u, n) => u.Name = n);
    }
}
