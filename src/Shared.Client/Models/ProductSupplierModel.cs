/*
 * Wraps a ProductSupplier entity, which links a product to a supplier, for client-side editing.
 * Reads come from the entity, and writes go through SetProperty with validation. ProductModel
 * holds instances of this class in its ProductSuppliers collection and calls GetProductSupplier to
 * keep the product's entity list in step.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models
{
    public class ProductSupplierModel : ObservableValidator
    {
        /// <summary>
        /// Kept by reference. GetProductSupplier returns this same instance, which lets
        /// ProductModel find it again when removing it from the product's list.
        /// </summary>
        private readonly ProductSupplier _productSupplier;

        public ProductSupplierModel()
        {
            _productSupplier = new ProductSupplier();
        }

        public ProductSupplierModel(ProductSupplier productSupplier)
        {
            _productSupplier = productSupplier;
        }

        public ProductSupplier GetProductSupplier()
        {
            return _productSupplier;
        }

        public Guid? Id => this._productSupplier.Id;

        public Guid? ProductId => this._productSupplier.ProductId;

        public Guid? SupplierId => this._productSupplier.SupplierId;

        public string? SupplierReference
        {
            get => _productSupplier.SupplierReference;
            set => SetProperty(_productSupplier.SupplierReference, value, _productSupplier, (u, n) => u.SupplierReference = n, true);
        }

        public string? GTIN
        {
            get => _productSupplier.GTIN;
            set => SetProperty(_productSupplier.GTIN, value, _productSupplier, (u, n) => u.GTIN = n, true);
        }

        /// <summary>
        /// Setting Product also sets ProductId from its Id, and null clears both. Both updates are
        /// reported under the name Product.
        /// </summary>
        public Product? Product
        {
            get => _productSupplier.Product;
            set
            {
                SetProperty(_productSupplier.Product, value, _productSupplier, (u, n) => u.Product = n, true);
                this.SetProperty(_productSupplier.ProductId, value?.Id, _productSupplier, (u, n) => u.ProductId = n, true);
            }
        }

        /// <summary>
        /// Same pairing for Supplier and SupplierId: one assignment writes both, and both are
        /// reported under Supplier.
        /// </summary>
        public Supplier? Supplier
        {
            get => _productSupplier.Supplier;
            set
            {
                SetProperty(_productSupplier.Supplier, value, _productSupplier, (u, n) => u.Supplier = n, true);
                this.SetProperty(_productSupplier.SupplierId, value?.Id, _productSupplier ,(u, n) => u.SupplierId = n, true);
            }
        }
    }
}
