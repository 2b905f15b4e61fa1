/*
 * Wraps a PackSpec entity and exposes its levels and products as observable collections of wrapper
 * models. The constructor builds the wrappers from the entity's lists and then subscribes to the
 * collections. From then on, each add, remove or reset on a collection is mirrored into the
 * entity's matching list. After every change, and once at construction, RenumberLevels rewrites
 * each level's number and previous-level link from the current numbering. Scalar and navigation
 * properties forward to the entity through SetProperty, and HandlingUnitType writes its Id
 * alongside the object.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Shared.Client.Models
{
    public class PackSpecModel : ObservableValidator
    {
        readonly PackSpec _packSpec;
        
        public PackSpecModel() : this(new PackSpec())
        {
            
        }

        public ObservableCollection<PackSpecLevelModel> PackSpecLevels { get; } = new ObservableCollection<PackSpecLevelModel>();
        public ObservableCollection<PackSpecProductModel> PackSpecProducts { get; } = new ObservableCollection<PackSpecProductModel>();

        public PackSpecModel (PackSpec packSpec)
        {
            _packSpec = packSpec;
            
            PackSpecLevels.Clear();
            // A null entity list is treated as empty.
            foreach (var packSpecLevel in _packSpec.PackSpecLevels ?? new List<PackSpecLevel>())
            {
                PackSpecLevels.Add(new PackSpecLevelModel(packSpecLevel));
            }
            
            PackSpecProducts.Clear();
            foreach (var packSpecProduct in _packSpec.PackSpecProducts ?? new List<PackSpecProduct>())
            {
                PackSpecProducts.Add(new PackSpecProductModel(packSpecProduct));
            }

            RenumberLevels();
            
            // Subscribing after the fill keeps the initial Adds from copying the entities back
            // into the lists they were read from.
            PackSpecLevels.CollectionChanged += PackSpecLevels_CollectionChanged;
            PackSpecProducts.CollectionChanged += PackSpecProducts_CollectionChanged;
        }

        void PackSpecLevels_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // The entity list is created on the first change if it was null.
            if (_packSpec.PackSpecLevels == null)
                _packSpec.PackSpecLevels = new();
            
            // A Reset carries no item lists, so the entity list is cleared to match the emptied
            // collection.
            if (e.Action == NotifyCollectionChangedAction.Reset)
                _packSpec.PackSpecLevels.Clear();
            
            // Replace and Move events carry both NewItems and OldItems, so the new entity is added
            // before the old one is removed.
            if (e.NewItems != null)
            {
                foreach (PackSpecLevelModel item in e.NewItems)
                {
                    _packSpec.PackSpecLevels.Add(item.GetPackSpecLevel());
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (PackSpecLevelModel item in e.OldItems)
                {
                    _packSpec.PackSpecLevels.Remove(item.GetPackSpecLevel());
                }
            }
            
            RenumberLevels();
        }
        
        void PackSpecProducts_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (_packSpec.PackSpecProducts == null)
                _packSpec.PackSpecProducts = new();
            
            if (e.Action == NotifyCollectionChangedAction.Reset)
                _packSpec.PackSpecProducts.Clear();
            
            if (e.NewItems != null)
            {
                foreach (PackSpecProductModel item in e.NewItems)
                {
                    _packSpec.PackSpecProducts.Add(item.GetPackSpecProduct());
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (PackSpecProductModel item in e.OldItems)
                {
                    _packSpec.PackSpecProducts.Remove(item.GetPackSpecProduct());
                }
            }
            
            // Product changes renumber the levels too, although the renumbering reads only
            // PackSpecLevels.
            RenumberLevels();
        }

        public PackSpec GetPackSpec() => _packSpec;
        
        public Guid? Id => _packSpec.Id;
        
        public string Code { get => _packSpec.Code;
            set => SetProperty(_packSpec.Code, value, _packSpec, (u,n) => u.Code = n);
        }
        
        public string Name { get => _packSpec.Name;
            set => SetProperty(_packSpec.Name, value, _packSpec, (u,n) => u.Name = n);
        }
        
        public bool Active { get => _packSpec.Active;
            set => SetProperty(_packSpec.Active, value, _packSpec, (u,n) => u.Active = n);
        }
        
        public Guid? HandlingUnitTypeId => _packSpec.HandlingUnitTypeId;
        public HandlingUnitType? HandlingUnitType { get => _packSpec.HandlingUnitType;
            set 
            {
                SetProperty(_packSpec.HandlingUnitType, value, _packSpec, (u,n) => u.HandlingUnitType = n);
                SetProperty(_packSpec.HandlingUnitTypeId, value?.Id, _packSpec, (u,n) => u.HandlingUnitTypeId = n);
            }
        }

        void RenumberLevels()
        {
            // The sorted copy is taken before any numbers change, so the rewrites below do not
            // disturb the order. OrderBy is stable, so ties keep their collection order, and the
            // collection itself is not reordered. For example, levels numbered 3, 7 and 7 become
            // 1, 2 and 3, each pointing to the one before it, and the first has no previous level.
            var orderedLevels = PackSpecLevels.OrderBy(x => x.LevelNumber).ToList();

            PackSpecLevelModel? previousLevel = null;

            foreach (var packSpecLevel in orderedLevels)
            {
                if (previousLevel == null)
                {
                    packSpecLevel.LevelNumber = 1;
                    packSpecLevel.PreviousPackSpecLevel = null;
                }
                else
                {
                    packSpecLevel.LevelNumber = previousLevel.LevelNumber + 1;
                    packSpecLevel.PreviousPackSpecLevel = previousLevel;
                }
                
                previousLevel = packSpecLevel;
            }
        }
    }
}
