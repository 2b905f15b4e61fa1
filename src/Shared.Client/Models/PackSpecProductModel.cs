/*
 * Wraps a PackSpecProduct entity for binding: Name and the two quantities are read from and
 * written to the entity through SetProperty, which raises change notifications only when the value
 * differs. Each navigation setter writes both the related object and its foreign-key Id. The Id
 * properties are read-only, so links change only through the navigation setters.
 * GetPackSpecProduct hands back the same entity instance that PackSpecModel adds to or removes
 * from its PackSpec's product list.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;

namespace Shared.Client.Models
{
    public class PackSpecProductModel : ObservableValidator
    {
        readonly PackSpecProduct _packSpecProduct;
        
        /// <summary>
        /// Unlike the other wrappers, this one creates its entity directly rather than chaining to
        /// the entity constructor; the result is a wrapper around a new PackSpecProduct.
        /// </summary>
        public PackSpecProductModel()
        {
            _packSpecProduct = new PackSpecProduct();
        }
        
        public PackSpecProductModel(PackSpecProduct packSpecProduct)
        {
            _packSpecProduct = packSpecProduct;
        }
        
        public PackSpecProduct GetPackSpecProduct() => _packSpecProduct;
        
        public Guid? Id => _packSpecProduct.Id;
        
        public string? Name { get => _packSpecProduct.Name;
            set => SetProperty(_packSpecProduct.Name, value, _packSpecProduct, (u,n) => u.Name = n);
        }
        
        public Guid? PackSpecId => _packSpecProduct.PackSpecId;
        public Guid? ProductId => _packSpecProduct.ProductId;
        
        public double Quantity { get => _packSpecProduct.Quantity;
            set => SetProperty(_packSpecProduct.Quantity, value, _packSpecProduct, (u,n) => u.Quantity = n);
        }
        
        /// <summary>
        /// TotalQuantity is stored as given and is not derived from Quantity here.
        /// </summary>
        public double TotalQuantity { get => _packSpecProduct.TotalQuantity;
            set => SetProperty(_packSpecProduct.TotalQuantity, value, _packSpecProduct, (u,n) => u.TotalQuantity = n);
        }
        
        public Guid? QuantityUOMId => _packSpecProduct.QuantityUOMId;
        public Guid? TotalQuantityUOMId => _packSpecProduct.TotalQuantityUOMId;
        
        public PackSpec? PackSpec { get => _packSpecProduct.PackSpec;
            set
            {
                SetProperty(_packSpecProduct.PackSpec, value, _packSpecProduct, (u,n) => u.PackSpec = n);
                // PackSpecId follows value?.Id, so clearing PackSpec also clears the key. Both
                // notifications are raised under the name PackSpec.
                SetProperty(_packSpecProduct.PackSpecId, value?.Id, _packSpecProduct, (u,n) => u.PackSpecId = n);
            }
        }
        
        public Product? Product { get => _packSpecProduct.Product;
            set
            {
                SetProperty(_packSpecProduct.Product, value, _packSpecProduct, (u,n) => u.Product = n);
                SetProperty(_packSpecProduct.ProductId, value?.Id, _packSpecProduct, (u,n) => u.ProductId = n);
            }
        }
        
        public UOM? QuantityUOM { get => _packSpecProduct.QuantityUOM;
            set
            {
                SetProperty(_packSpecProduct.QuantityUOM, value, _packSpecProduct, (u,n) => u.QuantityUOM = n);
                SetProperty(_packSpecProduct.QuantityUOMId, value?.Id, _packSpecProduct, (u,n) => u.QuantityUOMId = n);
            }
        }
        
        public UOM? TotalQuantityUOM { get => _packSpecProduct.TotalQuantityUOM;
            set
            {
                SetProperty(_packSpecProduct.TotalQuantityUOM, value, _packSpecProduct, (u,n) => u.TotalQuantityUOM = n);
                SetProperty(_packSpecProduct.TotalQuantityUOMId, value?.Id, _packSpecProduct, (u,n) => u.TotalQuantityUOMId = n);
            }
        }
    }
}
