/*
 * Wraps a Product entity for editing in a client view. Each editable property reads straight from
 * the entity and writes through ObservableValidator.SetProperty, which stores the value on the
 * entity, raises change notification and validates it. The four child collections are filled once,
 * in the constructor, with wrapper models built from the entity's own lists. Their
 * CollectionChanged handlers then copy each add, remove or clear back onto those lists, so the
 * entity returned by GetProduct already carries every edit. Each reference setter also sets the
 * matching Id.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Shared.Client.Models
{
    public class ProductModel : ObservableValidator
    {
        /// <summary>
        /// All values live here and the model keeps no copy of them. A change made directly on this
        /// entity shows up through the getters but raises no notification.
        /// </summary>
        private readonly Product _product;
        /// <summary>
        /// Each wrapper collection starts empty and is filled in Init. It holds models wrapping the
        /// same child entity instances that sit in the Product's lists.
        /// </summary>
        public ObservableCollection<BOMModel> BOMs { get; } = [];
        public ObservableCollection<ProductSupplierModel> ProductSuppliers { get; } = [];
        public ObservableCollection<ProductHandlingUnitTypeMappingModel> ProductHandlingUnitTypeMappings { get; } = [];
        public ObservableCollection<PackSpecProductModel> PackSpecProducts { get; } = [];

        /// <summary>
        /// Starts from a new Product; Init reads any null child list on it as empty.
        /// </summary>
        public ProductModel()
        {
            _product = new Product();
            Init();
        }

        /// <summary>
        /// The given entity is kept by reference, not copied, so the caller and this model edit the
        /// same object.
        /// </summary>
        public ProductModel(Product product)
        {
            _product = product;
            Init();
        }

        /// <summary>
        /// Each collection is filled before its handler is attached. Otherwise the Add calls made
        /// while filling would run the handler and add every child entity to the entity list a
        /// second time.
        /// </summary>
        private void Init()
        {
            this.BOMs.Clear();
            // A null entity list yields no wrappers here. The list itself stays null until the
            // first change creates it in the handler.
            foreach (var item in _product.BOMs ?? [])
            {
                this.BOMs.Add(new BOMModel(item));
            }

            this.BOMs.CollectionChanged += BOMs_CollectionChanged;

            this.ProductSuppliers.Clear();
            foreach (var item in _product.ProductSuppliers ?? [])
            {
                this.ProductSuppliers.Add(new ProductSupplierModel(item));
            }

            this.ProductSuppliers.CollectionChanged += ProductSuppliers_CollectionChanged;

            this.ProductHandlingUnitTypeMappings.Clear();
            foreach (var item in _product.ProductHandlingUnitTypeMappings ?? [])
            {
                this.ProductHandlingUnitTypeMappings.Add(new ProductHandlingUnitTypeMappingModel(item));
            }

            this.ProductHandlingUnitTypeMappings.CollectionChanged += ProductHandlingUnitTypeMappings_CollectionChanged;

            this.PackSpecProducts.Clear();
            foreach (var item in _product.PackSpecProducts ?? [])
            {
                this.PackSpecProducts.Add(new PackSpecProductModel(item));
            }

            this.PackSpecProducts.CollectionChanged += PackSpecProducts_CollectionChanged;
        }

        /// <summary>
        /// Mirrors one change to BOMs onto the entity's list. For Replace, such as setting BOMs[0]
        /// from a model of A to a model of B, NewItems holds B and OldItems holds A, so B is added
        /// and then A is removed. Removal looks for the entity the wrapper returns.
        /// </summary>
        private void BOMs_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Created lazily so that a product whose list was null can still take its first child.
            if (this._product.BOMs == null)
            {
                this._product.BOMs = [];
            }
            // Clear on an ObservableCollection reports Reset with neither NewItems nor OldItems,
            // so the entity list has to be emptied here explicitly.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this._product.BOMs.Clear();
            }

            // Adds are applied before removals, and each item is unwrapped to the entity it holds.
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    this._product.BOMs.Add(((BOMModel)item).GetBOM());
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    this._product.BOMs.Remove(((BOMModel)item).GetBOM());
                }
            }
        }

        /// <summary>
        /// Same mirroring as for BOMs, applied to supplier links: a null list is created lazily,
        /// Reset empties it, then unwrapped adds are applied, followed by unwrapped removals.
        /// </summary>
        private void ProductSuppliers_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (this._product.ProductSuppliers == null)
            {
                this._product.ProductSuppliers = [];
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this._product.ProductSuppliers.Clear();
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    this._product.ProductSuppliers.Add(((ProductSupplierModel)item).GetProductSupplier());
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    this._product.ProductSuppliers.Remove(((ProductSupplierModel)item).GetProductSupplier());
                }
            }
        }

        /// <summary>
        /// Same mirroring for handling unit type mappings. A removal only takes effect if the
        /// wrapper returns an entity the list can match to the one added earlier.
        /// </summary>
        private void ProductHandlingUnitTypeMappings_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (this._product.ProductHandlingUnitTypeMappings == null)
            {
                this._product.ProductHandlingUnitTypeMappings = [];
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this._product.ProductHandlingUnitTypeMappings.Clear();
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    this._product.ProductHandlingUnitTypeMappings.Add(((ProductHandlingUnitTypeMappingModel)item).GetProductHandlingUnitTypeMapping());
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    this._product.ProductHandlingUnitTypeMappings.Remove(((ProductHandlingUnitTypeMappingModel)item).GetProductHandlingUnitTypeMapping());
                }
            }
        }

        /// <summary>
        /// Same mirroring for pack spec links, with the same lazy creation, Reset handling and
        /// add-then-remove order.
        /// </summary>
        private void PackSpecProducts_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (this._product.PackSpecProducts == null)
            {
                this._product.PackSpecProducts = [];
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this._product.PackSpecProducts.Clear();
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    this._product.PackSpecProducts.Add(((PackSpecProductModel)item).GetPackSpecProduct());
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    this._product.PackSpecProducts.Remove(((PackSpecProductModel)item).GetPackSpecProduct());
                }
            }
        }

        /// <summary>
        /// Returns the wrapped instance itself, so it reflects every property edit and collection
        /// change made through this model.
        /// </summary>
        public Product GetProduct()
        {
            return _product;
        }

        /// <summary>
        /// Read-only; the Id comes from the entity and cannot be set through this model.
        /// </summary>
        public Guid? Id => this._product.Id;

        public string Reference
        {
            get => _product.Reference;
            // SetProperty compares the old and new values and acts only when they differ. It then
            // runs the lambda to store the value on the entity, raises change events and, because
            // of the final true, validates the new value against this property's annotations.
            set => SetProperty(_product.Reference, value, _product, (u, n) => u.Reference = n, true);
        }

        public string Name
        {
            get => _product.Name;
            set => SetProperty(_product.Name, value, _product, (u, n) => u.Name = n, true);
        }

        public string? GTIN
        {
            get => _product.GTIN;
            set => SetProperty(_product.GTIN, value, _product, (u, n) => u.GTIN = n, true);
        }

        public int ExpirationDays
        {
            get => _product.ExpirationDays;
            set => SetProperty(_product.ExpirationDays, value, _product, (u, n) => u.ExpirationDays = n, true);
        }

        public bool HasQualityControl
        {
            get => _product.HasQualityControl;
            set => SetProperty(_product.HasQualityControl, value, _product, (u, n) => u.HasQualityControl = n, true);
        }

        public string? Barcode
        {
            get => _product.Barcode;
            set => SetProperty(_product.Barcode, value, _product, (u, n) => u.Barcode = n, true);
        }

        /// <summary>
        /// These Id properties are read-only mirrors. They change only when the matching reference
        /// property is set or the entity is edited directly.
        /// </summary>
        public Guid? CategoryId => this._product.CategoryId;

        public Guid? ProductTypeId => this._product.ProductTypeId;

        public Guid? UOMId => this._product.UOMId;

        public Guid? EggGradeId => this._product.EggGradeId;

        public Guid? EggProductionSystemId => this._product.EggProductionSystemId;

        public Guid? EggSizeId => this._product.EggSizeId;

        public Guid? StockTrackingTypeId => this._product.StockTrackingTypeId;

        public Guid? ActivityStatusId => this._product.ActivityStatusId;

        /// <summary>
        /// Setting the reference also sets CategoryId from its Id, and null clears both. For
        /// example, assigning a category whose Id is X leaves Category set to it and CategoryId
        /// equal to X.
        /// </summary>
        public ProductCategory? Category
        {
            get => _product.Category;
            set
            {
                SetProperty(_product.Category, value, _product, (u, n) => u.Category = n, true);
                // Both calls take the caller's name, so this second update is also reported as a
                // change to Category.
                this.SetProperty(this._product.CategoryId, value?.Id, _product, (u, n) => u.CategoryId = n, true);
            }
        }

        /// <summary>
        /// Same paired update as Category: the ProductType reference and ProductTypeId are written
        /// together, and null clears both.
        /// </summary>
        public ProductType? ProductType
        {
            get => _product.ProductType;
            set
            {
                SetProperty(_product.ProductType, value, _product, (u, n) => u.ProductType = n, true);
                this.SetProperty(this._product.ProductTypeId, value?.Id, _product, (u, n) => u.ProductTypeId = n, true);
            }
        }

        /// <summary>
        /// UOM and UOMId follow the same pattern and are written together from one assignment.
        /// </summary>
        public UOM? UOM
        {
            get => _product.UOM;
            set
            {
                SetProperty(_product.UOM, value, _product, (u, n) => u.UOM = n, true);
                this.SetProperty(this._product.UOMId, value?.Id, _product, (u, n) => u.UOMId = n, true);
            }
        }

        public EggGrade? EggGrade
        {
            get => _product.EggGrade;
            set
            {
                SetProperty(_product.EggGrade, value, _product, (u, n) => u.EggGrade = n, true);
                this.SetProperty(this._product.EggGradeId, value?.Id, _product, (u, n) => u.EggGradeId = n, true);
            }
        }

        /// <summary>
        /// As with the other references, the Id is taken from the assigned value, so the two cannot
        /// be set apart through this model.
        /// </summary>
        public EggProductionSystem? EggProductionSystem
        {
            get => _product.EggProductionSystem;
            set
            {
                SetProperty(_product.EggProductionSystem, value, _product, (u, n) => u.EggProductionSystem = n, true);
                this.SetProperty(this._product.EggProductionSystemId, value?.Id, _product, (u, n) => u.EggProductionSystemId = n, true);
            }
        }

        public EggSize? EggSize
        {
            get => _product.EggSize;
            set
            {
                SetProperty(_product.EggSize, value, _product, (u, n) => u.EggSize = n, true);
                this.SetProperty(this._product.EggSizeId, value?.Id, _product, (u, n) => u.EggSizeId = n, true);
            }
        }

        public StockTrackingType? StockTrackingType
        {
            get => _product.StockTrackingType;
            set
            {
                SetProperty(_product.StockTrackingType, value, _product, (u, n) => u.StockTrackingType = n, true);
                this.SetProperty(this._product.StockTrackingTypeId, value?.Id, _product, (u, n) => u.StockTrackingTypeId = n, true);
            }
        }

        public ActivityStatus? ActivityStatus
        {
            get => _product.ActivityStatus;
            set
            {
                SetProperty(_product.ActivityStatus, value, _product, (u, n) => u.ActivityStatus = n, true);
                this.SetProperty(this._product.ActivityStatusId, value?.Id, _product, (u, n) => u.ActivityStatusId = n, true);
            }
        }

        /// <summary>
        /// Plain auto-property outside the entity. It is not stored on the Product, is not part of
        /// what GetProduct returns, and raises no change notification when set.
        /// </summary>
        public double CurrentStock { get; set; }
    }
}
