/*
 * Adapts a Supplier entity for binding: scalar properties read and write the wrapped entity
 * directly, and its laying-house and product-type lists are mirrored into observable collections.
 * The constructor fills those collections from the entity and then subscribes to their change
 * events. From then on, each handler replays adds, removes and clears onto the entity's own lists.
 * Laying houses are wrapped in SupplierLayingHouseModel instances that share the underlying
 * entities, whereas product types are held as the entities themselves.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Shared.Client.Models
{
    public class SupplierModel : ObservableValidator
    {
        private readonly Supplier _supplier;
        public ObservableCollection<SupplierLayingHouseModel> SupplierLayingHouses { get; } = [];
        public ObservableCollection<SupplierProductType> SupplierProductTypes { get; } = [];

        /// <summary>
        /// Chains to the main constructor with a fresh entity; a null list on the entity yields an
        /// empty collection there.
        /// </summary>
        public SupplierModel() : this(new Supplier())
        {
        }

        public SupplierModel(Supplier supplier)
        {
            _supplier = supplier;
            SupplierLayingHouses.Clear();
            foreach (var item in _supplier.SupplierLayingHouses ?? [])
            {
                SupplierLayingHouses.Add(new SupplierLayingHouseModel(item));
            }
            // Subscribing only after the initial copy keeps these Adds from being written back,
            // which would duplicate each laying house in the entity's list.
            SupplierLayingHouses.CollectionChanged += SupplierLayingHouses_CollectionChanged;
            SupplierProductTypes.Clear();
            foreach (var item in _supplier.SupplierProductTypes ?? [])
            {
                SupplierProductTypes.Add(item);
            }
            SupplierProductTypes.CollectionChanged += SupplierProductTypes_CollectionChanged;
        }

        private void SupplierLayingHouses_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Creates the entity's list on the first change if it is null, so an entity loaded
            // without laying houses can still collect new ones.
            _supplier.SupplierLayingHouses ??= new List<SupplierLayingHouse>();
            // Clear() raises Reset with no OldItems, so the entity list has to be cleared
            // explicitly. A Replace carries both NewItems and OldItems and is handled as an add
            // followed by a remove.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                _supplier.SupplierLayingHouses.Clear();
            }
            if (e.NewItems != null)
            {
                foreach (SupplierLayingHouseModel newItem in e.NewItems)
                {
                    // Adds the wrapped entity, not the model, so the entity list holds the same
                    // object the model edits.
                    _supplier.SupplierLayingHouses.Add(newItem.GetSupplierLayingHouse());
                }
            }
            if (e.OldItems != null)
            {
                foreach (SupplierLayingHouseModel oldItem in e.OldItems)
                {
                    // Removes one matching entity per removed model. A Move lists the same item in
                    // both NewItems and OldItems, so it is added and then removed, leaving the
                    // count unchanged.
                    _supplier.SupplierLayingHouses.Remove(oldItem.GetSupplierLayingHouse());
                }
            }
        }
        /// <summary>
        /// Same write-back as for laying houses, but the collection holds the entities themselves,
        /// so items pass through without unwrapping.
        /// </summary>
        private void SupplierProductTypes_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _supplier.SupplierProductTypes ??= new List<SupplierProductType>();
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                _supplier.SupplierProductTypes.Clear();
            }
            if (e.NewItems != null)
            {
                foreach (SupplierProductType newItem in e.NewItems)
                {
                    _supplier.SupplierProductTypes.Add(newItem);
                }
            }
            if (e.OldItems != null)
            {
                foreach (SupplierProductType oldItem in e.OldItems)
                {
                    _supplier.SupplierProductTypes.Remove(oldItem);
                }
            }
        }

        public Supplier GetSupplier()
        {
            return _supplier;
        }
        public Guid? Id => _supplier.Id;
        public string Code
        {
            get => _supplier.Code;
            set => SetProperty(_supplier.Code, value, _supplier, (u, n) => u.Code = n);
        }
        public string VatNumber
        {
            get => _supplier.VatNumber;
            set => SetProperty(_supplier.VatNumber, value, _supplier, (u, n) => u.VatNumber = n);
        }
        public string Name
        {
            get => _supplier.Name;
            set => SetProperty(_supplier.Name, value, _supplier, (u, n) => u.Name = n);
        }
        public string Address
        {
            get => _supplier.Address;
            set => SetProperty(_supplier.Address, value, _supplier, (u, n) => u.Address = n);
        }
        public string Address2
        {
            get => _supplier.Address2;
            set => SetProperty(_supplier.Address2, value, _supplier, (u, n) => u.Address2 = n);
        }
        public string City
        {
            get => _supplier.City;
            set => SetProperty(_supplier.City, value, _supplier, (u, n) => u.City = n);
        }
        public string PostalCode
        {
            get => _supplier.PostalCode;
            set => SetProperty(_supplier.PostalCode, value, _supplier, (u, n) => u.PostalCode = n);
        }
        /// <summary>
        /// Has no setter here; through this model it changes via the Country setter.
        /// </summary>
        public Guid? CountryId => _supplier.CountryId;
        public string Phone
        {
            get => _supplier.Phone;
            set => SetProperty(_supplier.Phone, value, _supplier, (u, n) => u.Phone = n);
        }
        public string Mobile
        {
            get => _supplier.Mobile;
            set => SetProperty(_supplier.Mobile, value, _supplier, (u, n) => u.Mobile = n);
        }
        public string Email
        {
            get => _supplier.Email;
            set => SetProperty(_supplier.Email, value, _supplier, (u, n) => u.Email = n);
        }
        public string CAE
        {
            get => _supplier.CAE;
            set => SetProperty(_supplier.CAE, value, _supplier, (u, n) => u.CAE = n);
        }
        public bool Active
        {
            get => _supplier.Active;
            set => SetProperty(_supplier.Active, value, _supplier, (u, n) => u.Active = n);
        }
        public Country? Country
        {
            get => _supplier.Country;
            set {
                SetProperty(_supplier.Country, value, _supplier, (u, n) => u.Country = n);
                // Sets CountryId to the new country's Id, or null when Country is cleared, raising
                // the notification under the Country name rather than CountryId.
                SetProperty(_supplier.CountryId, value?.Id, _supplier, (u, n) => u.CountryId = n, nameof(Country));
            }
        }
    }
}
