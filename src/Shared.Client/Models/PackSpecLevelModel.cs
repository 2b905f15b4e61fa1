/*
 * Adapts a PackSpecLevel entity for binding. Scalar properties read and write straight through to
 * the wrapped entity and raise change notifications. Its material list is mirrored as an
 * observable collection of PackSpecMaterialModel wrappers, each given this level as parent. A
 * change handler pushes edits to that collection back into the entity's own list, so the entity
 * returned by GetPackSpecLevel matches what was added or removed in the model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Shared.Client.Models
{
    public class PackSpecLevelModel : ObservableValidator
    {
        public PackSpecLevelModel() : this(new PackSpecLevel())
        {
        }

        private readonly PackSpecLevel _packSpecLevel;

        public ObservableCollection<PackSpecMaterialModel> PackSpecMaterials { get; } = new ObservableCollection<PackSpecMaterialModel>();

        /// <summary>
        /// The collection is cleared and filled before the handler is attached, so loading existing
        /// materials does not append them to the entity's list a second time; a null entity list is
        /// treated as empty.
        /// </summary>
        public PackSpecLevelModel(PackSpecLevel packSpecLevel)
        {
            _packSpecLevel = packSpecLevel;
            PackSpecMaterials.Clear();
            foreach (var item in _packSpecLevel.PackSpecMaterials ?? new List<PackSpecMaterial>())
            {
                PackSpecMaterials.Add(new PackSpecMaterialModel(item, this));
            }
            PackSpecMaterials.CollectionChanged += PackSpecMaterials_CollectionChanged;
        }

        /// <summary>
        /// Replays each collection change on the entity list, creating that list on first use.
        /// Reset clears it. A Replace carries both NewItems and OldItems, so the new entity is
        /// added and the old one removed. Items that are not PackSpecMaterialModel are skipped.
        /// </summary>
        private void PackSpecMaterials_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (_packSpecLevel.PackSpecMaterials == null)
            {
                _packSpecLevel.PackSpecMaterials = new List<PackSpecMaterial>();
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                _packSpecLevel.PackSpecMaterials.Clear();
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is PackSpecMaterialModel model)
                    {
                        _packSpecLevel.PackSpecMaterials.Add(model.GetPackSpecMaterial());
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is PackSpecMaterialModel model)
                    {
                        _packSpecLevel.PackSpecMaterials.Remove(model.GetPackSpecMaterial());
                    }
                }
            }
        }

        public PackSpecLevel GetPackSpecLevel() => _packSpecLevel;

        public Guid? Id => _packSpecLevel.Id;
        public Guid? PackSpecId => _packSpecLevel.PackSpecId;
        public int LevelNumber 
        { 
            get => _packSpecLevel.LevelNumber; 
            set => SetProperty(_packSpecLevel.LevelNumber, value, _packSpecLevel, (u, n) => u.LevelNumber = n);
        }
        public PackSpec? PackSpec 
        { 
            get => _packSpecLevel.PackSpec; 
            set
            {
                SetProperty(_packSpecLevel.PackSpec, value, _packSpecLevel, (u, n) => u.PackSpec = n);
                // Keeps the foreign key in step with the navigation; passing nameof(PackSpec)
                // makes a key change raise a PackSpec notification, and a null value clears the
                // key.
                SetProperty(_packSpecLevel.PackSpecId, value?.Id, _packSpecLevel, (u, n) => u.PackSpecId = n, nameof(PackSpec));
            }
        }
        public PackSpecLevelModel? PreviousPackSpecLevel {get;set;}

        /// <summary>
        /// Null when the level has no materials.
        /// </summary>
        public Product? FirstProduct
        {
            get { return PackSpecMaterials?.FirstOrDefault()?.Product; }
        }
    }
}
