/*
 * Wraps a PackagingMaterialAllocation entity for data binding, reading and writing its fields
 * through ObservableObject.SetProperty so each change raises a notification while the entity keeps
 * the value. The setters for Product, Lot, OriginHandlingUnit and UOM also copy the chosen
 * object's Id into the matching key field, so the key and the navigation agree. The
 * OriginLocation, Lot, OriginHandlingUnit and UOM setters also refresh OriginName, a display label
 * built from the origin location, lot and handling unit. An entity passed to the constructor is
 * checked for loaded relations before use, while the parameterless constructor starts from a new
 * blank entity.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Client.Models
{
    public class PackagingMaterialAllocationModel : ObservableObject
    {
        /// <summary>
        /// No relation check is run on the newly created entity.
        /// </summary>
        public PackagingMaterialAllocationModel()
        {
            _packagingMaterialAllocation = new PackagingMaterialAllocation();
        }

        /// <summary>
        /// Rejects an entity whose key is set but whose related object is null, throwing a plain
        /// Exception whose message is the property name; for example, a non-null LotId with a null
        /// Lot throws "Lot". Product is checked first, then Lot, then UOM, so only the first gap is
        /// reported.
        /// </summary>
        private void ValidateRelations()
        {
            if (_packagingMaterialAllocation.ProductId != null && _packagingMaterialAllocation.Product == null)
                throw new Exception(nameof(Product));
            if (_packagingMaterialAllocation.LotId != null && _packagingMaterialAllocation.Lot == null)
                throw new Exception(nameof(Lot));
            if (_packagingMaterialAllocation.UOMId != null && _packagingMaterialAllocation.UOM == null)
                throw new Exception(nameof(UOM));
        }

        /// <summary>
        /// Throws from ValidateRelations before the model can be used, so callers must load
        /// Product, Lot and UOM for any of their keys that is set.
        /// </summary>
        public PackagingMaterialAllocationModel(PackagingMaterialAllocation packagingMaterialAllocation)
        {
            _packagingMaterialAllocation = packagingMaterialAllocation;
            ValidateRelations();
        }


        private readonly PackagingMaterialAllocation _packagingMaterialAllocation;
        public PackagingMaterialAllocation GetPackagingMaterialAllocation() => _packagingMaterialAllocation;

        public Guid? ProductId => _packagingMaterialAllocation.ProductId;

        

        public double Quantity
        {
            get => _packagingMaterialAllocation.Quantity; 
            set => SetProperty(_packagingMaterialAllocation.Quantity, value, _packagingMaterialAllocation, (u,n) => u.Quantity = n);
        }

        

        public Guid? LotId => _packagingMaterialAllocation.LotId;

        

        public Guid? DestinationHandlingUnitId 
        { 
            get => _packagingMaterialAllocation.DestinationHandlingUnitId; 
            set => SetProperty(_packagingMaterialAllocation.DestinationHandlingUnitId, value, _packagingMaterialAllocation, (u,n) => u.DestinationHandlingUnitId = n);
        }

        

        public Guid? UOMId => _packagingMaterialAllocation.UOMId;

        


        public Guid? OriginLocationId 
        { 
            get => _packagingMaterialAllocation.OriginLocationId; 
            set => SetProperty(_packagingMaterialAllocation.OriginLocationId, value, _packagingMaterialAllocation, (u,n) => u.OriginLocationId = n);
        }

        public Guid? DestinationLocationId 
        { 
            get => _packagingMaterialAllocation.DestinationLocationId; 
            set => SetProperty(_packagingMaterialAllocation.DestinationLocationId, value, _packagingMaterialAllocation, (u,n) => u.DestinationLocationId = n);
        }


        public Product? Product 
        { 
            get => _packagingMaterialAllocation.Product; 
            set 
            {
                SetProperty(_packagingMaterialAllocation.Product, value, _packagingMaterialAllocation, (u,n) => u.Product = n);
                // The key is written directly after SetProperty, so it changes without a
                // notification of its own; a null Product clears ProductId.
                _packagingMaterialAllocation.ProductId = value?.Id;
            }
        }

        public Location? OriginLocation 
        { 
            get => _packagingMaterialAllocation.OriginLocation; 
            set 
            {
                SetProperty(_packagingMaterialAllocation.OriginLocation, value, _packagingMaterialAllocation, (u,n) => u.OriginLocation = n);
                _packagingMaterialAllocation.OriginLocationId = value?.Id;
                // OriginName depends on this location, so bound labels are told to read it again.
                OnPropertyChanged(nameof(OriginName));
            }
        }

        public Location? DestinationLocation 
        { 
            get => _packagingMaterialAllocation.DestinationLocation; 
            set => SetProperty(_packagingMaterialAllocation.DestinationLocation, value, _packagingMaterialAllocation, (u,n) => u.DestinationLocation = n);
        }


        public Lot? Lot 
        { 
            get => _packagingMaterialAllocation.Lot; 
            set 
            {
                SetProperty(_packagingMaterialAllocation.Lot, value, _packagingMaterialAllocation, (u,n) => u.Lot = n);
                _packagingMaterialAllocation.LotId = value?.Id;
                OnPropertyChanged(nameof(OriginName));
            }
        }

        public HandlingUnit? DestinationHandlingUnit 
        { 
            get => _packagingMaterialAllocation.DestinationHandlingUnit; 
            set => SetProperty(_packagingMaterialAllocation.DestinationHandlingUnit, value, _packagingMaterialAllocation, (u,n) => u.DestinationHandlingUnit = n);
        }

        public HandlingUnit? OriginHandlingUnit 
        { 
            get => _packagingMaterialAllocation.OriginHandlingUnit; 
            set 
            {
                SetProperty(_packagingMaterialAllocation.OriginHandlingUnit, value, _packagingMaterialAllocation, (u,n) => u.OriginHandlingUnit = n);
                _packagingMaterialAllocation.OriginHandlingUnitId = value?.Id;
                OnPropertyChanged(nameof(OriginName));
            }
        }

        public UOM? UOM 
        { 
            get => _packagingMaterialAllocation.UOM; 
            set 
            {
                SetProperty(_packagingMaterialAllocation.UOM, value, _packagingMaterialAllocation, (u,n) => u.UOM = n);
                _packagingMaterialAllocation.UOMId = value?.Id;
                OnPropertyChanged(nameof(OriginName));
            }
        }

        /// <summary>
        /// Empty when no origin location is set. Otherwise it is the location name, followed by the
        /// lot code and the handling unit's label code when those are present, joined with " - ".
        /// For example, location "Bay 3" with lot "L1" and no handling unit gives "Bay 3 - L1".
        /// </summary>
        public string OriginName
        {
            get 
            { 
                if (OriginLocation is null) return string.Empty;
                List<string> list = [OriginLocation.Name];
                if (Lot != null) list.Add(Lot.Code);
                if (OriginHandlingUnit != null) list.Add(OriginHandlingUnit.LabelCode);
                return string.Join(" - ", list); 
            }
        }
    }
}
