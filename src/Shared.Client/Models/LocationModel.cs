/*
 * Wraps a Location entity and its whole subtree for editing. Scalar and reference properties read
 * and write the entity directly. Children and Terminals are observable collections of wrapper
 * models that mirror the entity's own lists. The constructor builds these wrappers from the
 * entity, recursing through child locations, and only then hooks the change handlers. From then on
 * the handlers copy each add, remove or clear back into the entity, so GetLocation returns the
 * edited tree.
 */
using System;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models;

public class LocationModel : ObservableValidator
{
    private readonly Location location;

    public LocationModel() : this(new Location()) {}

    public ObservableCollection<LocationModel> Children { get; } = [];
    public ObservableCollection<TerminalModel> Terminals { get; } = [];

    /// <summary>
    /// Each child gets its own LocationModel, which builds its descendants in turn; a location with
    /// two children that each have one child yields five models. A null entity list is treated as
    /// empty.
    /// </summary>
    public LocationModel(Location location)
    {
        this.location = location;

        Children.Clear();
        foreach (var child in this.location.Children ?? [])
        {
            Children.Add(new LocationModel(child));
        }

        // Subscribing only after the loop keeps the initial Adds from being copied back into the
        // entity, which already holds those children.
        Children.CollectionChanged += Children_CollectionChanged;
        
        Terminals.Clear();
        foreach (var item in this.location.Terminals ?? [])
        {
            Terminals.Add(new TerminalModel(item));
        }

        Terminals.CollectionChanged += Terminals_CollectionChanged;
    }

    /// <summary>
    /// Mirrors a change to Children onto location.Children, using the entity each wrapper holds. A
    /// Replace carries both new and old items, so the new entity is added and the old one removed.
    /// </summary>
    void Children_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // The entity list is created on first use, because the entity may have arrived without
        // one.
        if (this.location.Children == null)
        {
            this.location.Children = [];
        }
        // Clearing an ObservableCollection raises Reset without OldItems, so the entity list has
        // to be emptied here.
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        {
            this.location.Children.Clear();
        }
        if (e.NewItems != null)
        {
            foreach (LocationModel newItem in e.NewItems)
            {
                this.location.Children.Add(newItem.GetLocation());
            }
        }
        if (e.OldItems != null)
        {
            foreach (LocationModel oldItem in e.OldItems)
            {
                this.location.Children.Remove(oldItem.GetLocation());
            }
        }
    }

    /// <summary>
    /// Does for Terminals what Children_CollectionChanged does for Children, adding and removing
    /// the entities returned by GetTerminal.
    /// </summary>
    void Terminals_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (this.location.Terminals == null)
        {
            this.location.Terminals = [];
        }
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        {
            this.location.Terminals.Clear();
        }
        if (e.NewItems != null)
        {
            foreach (TerminalModel newItem in e.NewItems)
            {
                this.location.Terminals.Add(newItem.GetTerminal());
            }
        }
        if (e.OldItems != null)
        {
            foreach (TerminalModel oldItem in e.OldItems)
            {
                this.location.Terminals.Remove(oldItem.GetTerminal());
            }
        }
    }

    public Location GetLocation() => location;

    public Guid? Id => location.Id;

    public string? Name 
    {
        get => location.Name;
        set => SetProperty(location.Name, value, location, (u, n) => u.Name = n);
    }

    public string? Code 
    {
        get => location.Code;
        set => SetProperty(location.Code, value, location, (u, n) => u.Code = n);
    }

    public Guid? ParentId => location.ParentId;

    public Guid? TypeId => location.TypeId;

    public bool Active
    {
        get => location.Active;
        set => SetProperty(location.Active, value, location, (u, n) => u.Active = n);
    }

    public bool ReceivesEggs
    {
        get => location.ReceivesEggs;
        set => SetProperty(location.ReceivesEggs, value, location, (u, n) => u.ReceivesEggs = n);
    }

    public string? EggProducerCode 
    {
        get => location.EggProducerCode;
        set => SetProperty(location.EggProducerCode, value, location, (u, n) => u.EggProducerCode = n);
    }

    public string? Address 
    {
        get => location.Address;
        set => SetProperty(location.Address, value, location, (u, n) => u.Address = n);
    }

    public string? City 
    {
        get => location.City;
        set => SetProperty(location.City, value, location, (u, n) => u.City = n);
    }

    public string? PostalCode 
    {
        get => location.PostalCode;
        set => SetProperty(location.PostalCode, value, location, (u, n) => u.PostalCode = n);
    }

    public Guid? CountryId => location.CountryId;

    /// <summary>
    /// Assigning a parent also sets ParentId to its Id, or to null when the parent is cleared; the
    /// Id write notifies under the name Parent. Type and Country below follow the same pattern.
    /// </summary>
    public Location? Parent
    {
        get => location.Parent;
        set
        {
            SetProperty(location.Parent, value, location, (u, n) => u.Parent = n);
            SetProperty(location.ParentId, value?.Id, location, (u, n) => u.ParentId = n, nameof(Parent));
        }
    }

    public LocationType? Type
    {
        get => location.Type;
        set
        {
            SetProperty(location.Type, value, location, (u, n) => u.Type = n);
            SetProperty(location.TypeId, value?.Id, location, (u, n) => u.TypeId = n, nameof(Type));
        }
    }

    public Country? Country
    {
        get => location.Country;
        set
        {
            SetProperty(location.Country, value, location, (u, n) => u.Country = n);
            SetProperty(location.CountryId, value?.Id, location, (u, n) => u.CountryId = n, nameof(Country));
        }
    }
}
