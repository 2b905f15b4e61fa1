/*
 * Wraps a product-to-handling-unit-type mapping entity so that UI code can bind to it and edit it.
 * Every property reads straight from the wrapped entity, and setters write back into that same
 * instance, raising change notifications through the toolkit's SetProperty. The navigation setters
 * also copy the chosen object's Id into the matching foreign-key field, so
 * GetProductHandlingUnitTypeMapping returns an entity with both fields kept consistent.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;


namespace Shared.Client.Models
{
    public class ProductHandlingUnitTypeMappingModel : ObservableValidator
    {
        private readonly ProductHandlingUnitTypeMapping _productHandlingUnitTypeMapping;

        public ProductHandlingUnitTypeMappingModel()
        {
            _productHandlingUnitTypeMapping = new ProductHandlingUnitTypeMapping();
        }
        /// <summary>
        /// The given entity is held by reference, not copied, so edits made through this model
        /// change the caller's object.
        /// </summary>
        public ProductHandlingUnitTypeMappingModel(ProductHandlingUnitTypeMapping productHandlingUnitTypeMapping)
        {
            _productHandlingUnitTypeMapping = productHandlingUnitTypeMapping;
        }

        public ProductHandlingUnitTypeMapping GetProductHandlingUnitTypeMapping()
        {
            return _productHandlingUnitTypeMapping;
        }

        public Guid? Id => _productHandlingUnitTypeMapping.Id;
        public Guid? HandlingUnitTypeId => _productHandlingUnitTypeMapping.HandlingUnitTypeId;
        public Guid? ProductId => _productHandlingUnitTypeMapping.ProductId;
        /// <summary>
        /// SetProperty only assigns and notifies when the value differs, so setting 2.0 over an
        /// existing 2.0 raises nothing.
        /// </summary>
        public double Quantity { get => _productHandlingUnitTypeMapping.Quantity; set => SetProperty(_productHandlingUnitTypeMapping.Quantity, value, _productHandlingUnitTypeMapping, (u, n) => u.Quantity = n); }
        public Guid? UOMId => _productHandlingUnitTypeMapping.UOMId;
        /// <summary>
        /// The second call updates ProductId but reports the change under the name "Product".
        /// Assigning null clears both fields.
        /// </summary>
        public Product? Product { get => _productHandlingUnitTypeMapping.Product; set { SetProperty(_productHandlingUnitTypeMapping.Product, value, _productHandlingUnitTypeMapping, (u, n) => u.Product = n); SetProperty(_productHandlingUnitTypeMapping.ProductId, value?.Id, _productHandlingUnitTypeMapping, (u, n) => u.ProductId = n, "Product"); } }
        public HandlingUnitType? HandlingUnitType { get => _productHandlingUnitTypeMapping.HandlingUnitType; set { SetProperty(_productHandlingUnitTypeMapping.HandlingUnitType, value, _productHandlingUnitTypeMapping, (u, n) => u.HandlingUnitType = n); SetProperty(_productHandlingUnitTypeMapping.HandlingUnitTypeId, value?.Id, _productHandlingUnitTypeMapping, (u, n) => u.HandlingUnitTypeId = n, "HandlingUnitType"); } }
        public UOM UOM { get => _productHandlingUnitTypeMapping.UOM; set { SetProperty(_productHandlingUnitTypeMapping.UOM, value, _productHandlingUnitTypeMapping, (u, n) => u.UOM = n); SetProperty(_productHandlingUnitTypeMapping.UOMId, value?.Id, _productHandlingUnitTypeMapping, (u, n) => u.UOMId = n, "UOM"); } }
    }
}
