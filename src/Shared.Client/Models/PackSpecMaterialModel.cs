/*
 * Wraps a PackSpecMaterial entity so a view can bind to it: scalar properties read the entity
 * directly and write to it through SetProperty, which raises change notifications only when the
 * value differs. Each navigation setter writes both the related object and its foreign-key Id, so
 * the two stay in step. The Id properties themselves are read-only. The level link is held twice,
 * as the entity's PackSpecLevel and as a PackSpecLevelModel wrapper, and the public PackSpecLevel
 * setter keeps them aligned by pushing the wrapper's entity down into the material.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;


namespace Shared.Client.Models
{
    public class PackSpecMaterialModel : ObservableValidator
    {
        readonly PackSpecMaterial _packSpecMaterial;
        
        public PackSpecMaterialModel() : this(new PackSpecMaterial())
        {
            
        }
        
        /// <summary>
        /// When the material already references a level, the caller must pass the model that wraps
        /// that same level, matched by Id, so the wrapper and the entity agree from the start. When
        /// the material has no level, parentLevelModel is ignored even if it is supplied.
        /// </summary>
        public PackSpecMaterialModel(PackSpecMaterial packSpecMaterial, PackSpecLevelModel? parentLevelModel = null)
        {
            _packSpecMaterial = packSpecMaterial;
            
            // Validate that if there's a parent level model, it matches the PackSpecLevel
            if (packSpecMaterial.PackSpecLevel != null)
            {
                // If the material has a level but no parent model was provided, that's an error
                if (parentLevelModel == null)
                    throw new ArgumentNullException(nameof(parentLevelModel), "Parent PackSpecLevelModel cannot be null when PackSpecMaterial has a PackSpecLevel.");
                
                // If IDs don't match, that's an error
                if (packSpecMaterial.PackSpecLevel.Id != parentLevelModel.Id)
                    throw new ArgumentException("PackSpecMaterial's PackSpecLevel does not match the provided parent PackSpecLevelModel.", nameof(parentLevelModel));
                
                // This assigns the field rather than the property, so no change notification fires
                // and the entity, which already holds this level, is not rewritten.
                _packSpecLevelModel = parentLevelModel;
            }
        }
        
        public PackSpecMaterial GetPackSpecMaterial() => _packSpecMaterial;
        
        public Guid? Id => _packSpecMaterial.Id;
        public Guid? PackSpecLevelId => _packSpecMaterial.PackSpecLevelId;
        public Guid? ProductId => _packSpecMaterial.ProductId;
        
        public double Quantity { get => _packSpecMaterial.Quantity;
            set => SetProperty(_packSpecMaterial.Quantity, value, _packSpecMaterial, (u,n) => u.Quantity = n);
        }
        
        public double QuantityPerLayer { get => _packSpecMaterial.QuantityPerLayer;
            set => SetProperty(_packSpecMaterial.QuantityPerLayer, value, _packSpecMaterial, (u,n) => u.QuantityPerLayer = n);
        }
        
        public Guid? UOMId => _packSpecMaterial.UOMId;
        public Guid? SeparatorProductId => _packSpecMaterial.SeparatorProductId;
        public double SeparatorQuantityPerLayer { get => _packSpecMaterial.SeparatorQuantityPerLayer;
            set => SetProperty(_packSpecMaterial.SeparatorQuantityPerLayer, value, _packSpecMaterial, (u,n) => u.SeparatorQuantityPerLayer = n);
        }
        
        public Guid? SeparatorUOMId => _packSpecMaterial.SeparatorUOMId;
        /// <summary>
        /// Yields 0 when the material has no level.
        /// </summary>
        public int LevelNumber => _packSpecMaterial.PackSpecLevel?.LevelNumber ?? 0;
        
        /// <summary>
        /// This private bridge is used only by the PackSpecLevel setter. SetProperty takes the
        /// caller's member name, so its notifications are raised under this name rather than under
        /// PackSpecLevel.
        /// </summary>
        PackSpecLevel? _packSpecLevel { get => _packSpecMaterial.PackSpecLevel;
            
            set
            {
                SetProperty(_packSpecMaterial.PackSpecLevel, value, _packSpecMaterial, (u,n) => u.PackSpecLevel = n);
                // The Id is set from value?.Id, so assigning null clears both the reference and
                // the foreign key.
                SetProperty(_packSpecMaterial.PackSpecLevelId, value?.Id, _packSpecMaterial, (u,n) => u.PackSpecLevelId = n);
            }
        }
        
        PackSpecLevelModel? _packSpecLevelModel;
        public PackSpecLevelModel? PackSpecLevel
        {
            get => _packSpecLevelModel;
            
            set
            {
                // The entity is updated only when the wrapper actually changes; setting the same
                // model again leaves the material as it is.
                if (SetProperty(ref _packSpecLevelModel, value))
                    _packSpecLevel = value?.GetPackSpecLevel();
            }
        }
        
        public Product? Product { get => _packSpecMaterial.Product;
            set
            {
                SetProperty(_packSpecMaterial.Product, value, _packSpecMaterial, (u,n) => u.Product = n);
                SetProperty(_packSpecMaterial.ProductId, value?.Id, _packSpecMaterial, (u,n) => u.ProductId = n);
            }
        }
        
        public UOM? UOM { get => _packSpecMaterial.UOM;
            set
            {
                SetProperty(_packSpecMaterial.UOM, value, _packSpecMaterial, (u,n) => u.UOM = n);
                SetProperty(_packSpecMaterial.UOMId, value?.Id, _packSpecMaterial, (u,n) => u.UOMId = n);
            }
        }
        
        public Product? SeparatorProduct { get => _packSpecMaterial.SeparatorProduct;
            set
            {
                SetProperty(_packSpecMaterial.SeparatorProduct, value, _packSpecMaterial, (u,n) => u.SeparatorProduct = n);
                SetProperty(_packSpecMaterial.SeparatorProductId, value?.Id, _packSpecMaterial, (u,n) => u.SeparatorProductId = n);
            }
        }
        
        public UOM? SeparatorUOM { get => _packSpecMaterial.SeparatorUOM;
            set
            {
                SetProperty(_packSpecMaterial.SeparatorUOM, value, _packSpecMaterial, (u,n) => u.SeparatorUOM = n);
                SetProperty(_packSpecMaterial.SeparatorUOMId, value?.Id, _packSpecMaterial, (u,n) => u.SeparatorUOMId = n);
            }
        }
    }
}
