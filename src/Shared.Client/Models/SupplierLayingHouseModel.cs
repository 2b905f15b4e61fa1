/*
 * Adapts a SupplierLayingHouse entity for binding, writing each edit straight onto the wrapped
 * instance that GetSupplierLayingHouse returns. Setting Supplier also keeps the SupplierId foreign
 * key in step with the chosen supplier.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System;

namespace Shared.Client.Models
{
    public class SupplierLayingHouseModel : ObservableValidator
    {
        private readonly SupplierLayingHouse _supplierLayingHouse;

        public SupplierLayingHouseModel()
        {
            _supplierLayingHouse = new SupplierLayingHouse();
        }

        public SupplierLayingHouseModel(SupplierLayingHouse supplierLayingHouse)
        {
            _supplierLayingHouse = supplierLayingHouse;
        }

        public SupplierLayingHouse GetSupplierLayingHouse()
        {
            return _supplierLayingHouse;
        }
        public Guid? Id => _supplierLayingHouse.Id;
        public Guid? SupplierId => _supplierLayingHouse.SupplierId;
        public string EggProducerCode
        {
            get => _supplierLayingHouse.EggProducerCode;
            set => SetProperty(_supplierLayingHouse.EggProducerCode, value, _supplierLayingHouse, (u, n) => u.EggProducerCode = n);
        }
        public Supplier? Supplier
        {
            get => _supplierLayingHouse.Supplier;
            set {
                SetProperty(_supplierLayingHouse.Supplier, value, _supplierLayingHouse, (u, n) => u.Supplier = n);
                // Copies the new supplier's Id into SupplierId, or null when the supplier is
                // cleared. The change is announced under the Supplier name, so SupplierId itself
                // raises no separate notification.
                SetProperty(_supplierLayingHouse.SupplierId, value?.Id, _supplierLayingHouse, (u, n) => u.SupplierId = n, nameof(Supplier));
            }
        }
    }
}
