/*
 * Wraps a Document entity for data binding, exposing its fields as change-notifying properties
 * that read and write straight through to the entity. The DocumentLines and
 * PackagingMaterialAllocations collections hold wrapper models, and their CollectionChanged
 * handlers copy each add, remove or reset back into the entity's own lists. Setting a navigation
 * property such as Customer or OriginLocation also fills in the matching id and text copies on the
 * entity. A PropertyChanged handler and both collection handlers set HasChanges, so callers can
 * tell the document has been edited since it was wrapped. GetDocument hands back the same entity
 * instance that all of these writes went to.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Shared.Client.Models
{
    public partial class DocumentModel : ObservableValidator
    {
        /// <summary>
        /// The single entity every property getter and setter reads from and writes to; it is fixed
        /// at construction, so the model never switches to another document.
        /// </summary>
        private readonly Document _document;

        /// <summary>
        /// Builds a model around a fresh, empty Document, so both wrapper collections start empty
        /// and HasChanges starts false.
        /// </summary>
        public DocumentModel() : this(new Document())
        {

        }

        /// <summary>
        /// Wrapper models for the entity's lines; once the constructor has subscribed, any add,
        /// remove or clear here is mirrored into _document.DocumentLines.
        /// </summary>
        public ObservableCollection<DocumentLineModel> DocumentLines { get; } = [];

        /// <summary>
        /// Wrapper models for the entity's packaging allocations, mirrored into
        /// _document.PackagingMaterialAllocations the same way as DocumentLines.
        /// </summary>
        public ObservableCollection<PackagingMaterialAllocationModel> PackagingMaterialAllocations { get; } = [];

        /// <summary>
        /// Fills both wrapper collections from the entity before hooking any handlers, so loading
        /// neither writes the entities back a second time nor sets HasChanges; a null entity list
        /// is treated as empty.
        /// </summary>
        public DocumentModel(Document document)
        {
            _document = document;

            DocumentLines.Clear();
            foreach (var d in _document.DocumentLines ?? [])
            {
                DocumentLines.Add(new DocumentLineModel(d));
            }
            // Subscribing only after the loop matters: subscribing earlier would make each initial
            // Add append the same entity to the entity list again.
            DocumentLines.CollectionChanged += DocumentLines_CollectionChanged;

            PackagingMaterialAllocations.Clear();
            foreach (var d in _document.PackagingMaterialAllocations ?? [])
            {
                PackagingMaterialAllocations.Add(new PackagingMaterialAllocationModel(d));
            }
            PackagingMaterialAllocations.CollectionChanged += PackagingMaterialAllocations_CollectionChanged;

            // Hooked last, so no property raised during construction marks the model as changed.
            this.PropertyChanged += DocumentModel_PropertyChanged;
        }

        /// <summary>
        /// Dirty flag, generated as HasChanges by the toolkit; nothing in this class sets it back
        /// to false.
        /// </summary>
        [ObservableProperty]
        private bool hasChanges;

        /// <summary>
        /// Selection state for the UI, generated as IsSelected; it is not stored on the entity.
        /// </summary>
        [ObservableProperty]
        private bool isSelected;

        /// <summary>
        /// Marks the model dirty whenever any other property raises PropertyChanged, which includes
        /// the private id and text copies set by the navigation setters.
        /// </summary>
        private void DocumentModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Skipping HasChanges stops the handler from reacting to its own write, and skipping
            // IsSelected keeps selecting a row in a list from counting as an edit.
            if (e.PropertyName is nameof(HasChanges) or nameof(IsSelected))
                return;

            HasChanges = true;
        }

        /// <summary>
        /// Returns the live wrapped entity, not a copy, so it already holds every edit made through
        /// this model and its collections.
        /// </summary>
        public Document GetDocument()
        {
            return _document;
        }

        /// <summary>
        /// Runs for every change to DocumentLines and applies it to the entity list by adding or
        /// removing the entity behind each wrapper. For a Replace, the new line is appended and the
        /// old one removed, so it lands at the end of the entity list. For a Move, the item is
        /// appended and then its first occurrence is removed, so it also ends up last.
        /// </summary>
        private void DocumentLines_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Sync changes in the collection
            if (_document.DocumentLines == null)
            {
                // The entity may come with no list when it was built with a null one, so one is
                // created before the first change is applied.
                _document.DocumentLines = new List<DocumentLine>();
            }

            // Handle a reset (Clear), which has no old items
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // After ObservableCollection.Clear the event carries no OldItems, so the entity
                // list has to be emptied here or its lines would stay.
                _document.DocumentLines.Clear();
            }

            // Handle added items
            if (e.NewItems != null)
            {
                // Each wrapper's underlying DocumentLine is added, so the entity keeps the same
                // object the wrapper edits.
                foreach (DocumentLineModel newItem in e.NewItems)
                {
                    _document.DocumentLines.Add(newItem.GetDocumentLine());
                }
            }

            // Handle removed items
            if (e.OldItems != null)
            {
                // List.Remove deletes the first element equal to the wrapper's DocumentLine,
                // matched by that type's Equals; if no element matches, nothing is removed and no
                // error is raised.
                foreach (DocumentLineModel removedItem in e.OldItems)
                {
                    var docLine = removedItem.GetDocumentLine();
                    _document.DocumentLines.Remove(docLine);
                }
            }

            // A collection change does not raise PropertyChanged on this model, because the
            // collection property itself stays the same object, so the flag is set here directly.
            HasChanges = true;
        }

        /// <summary>
        /// Mirrors PackagingMaterialAllocations into the entity by the same steps and in the same
        /// order as the DocumentLines handler, including appending on Replace and Move.
        /// </summary>
        private void PackagingMaterialAllocations_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Sync changes in the collection
            if (_document.PackagingMaterialAllocations == null)
            {
                // Created on demand when the entity has no allocation list yet.
                _document.PackagingMaterialAllocations = new List<PackagingMaterialAllocation>();
            }

            // Handle a reset (Clear), which has no old items
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                _document.PackagingMaterialAllocations.Clear();
            }

            // Handle added items
            if (e.NewItems != null)
            {
                foreach (PackagingMaterialAllocationModel newItem in e.NewItems)
                {
                    _document.PackagingMaterialAllocations.Add(newItem.GetPackagingMaterialAllocation());
                }
            }

            // Handle removed items
            if (e.OldItems != null)
            {
                foreach (PackagingMaterialAllocationModel removedItem in e.OldItems)
                {
                    var allocation = removedItem.GetPackagingMaterialAllocation();
                    _document.PackagingMaterialAllocations.Remove(allocation);
                }
            }

            // Set for the same reason as in the DocumentLines handler, because collection edits
            // raise no PropertyChanged on this model.
            HasChanges = true;
        }

        /// <summary>
        /// Read-only pass-through with no change notification; the id comes only from the entity.
        /// </summary>
        public Guid? Id => _document.Id;
        /// <summary>
        /// Each pass-through setter uses SetProperty, which writes to the entity through the
        /// callback and raises PropertyChanged only when the new value differs from the current one
        /// under the default equality comparer. Private setters like this one are written only by
        /// the navigation setters further down.
        /// </summary>
        public Guid? DocumentTypeId { get => _document.DocumentTypeId; private set => SetProperty(_document.DocumentTypeId, value, _document, (u, n) => u.DocumentTypeId = n); }
        public string DocumentTypeCode { get => _document.DocumentTypeCode; private set => SetProperty(_document.DocumentTypeCode, value, _document, (u, n) => u.DocumentTypeCode = n); }
        public string DocumentTypeDescription { get => _document.DocumentTypeDescription; private set => SetProperty(_document.DocumentTypeDescription, value, _document, (u, n) => u.DocumentTypeDescription = n); }
        public Guid? SeriesId { get => _document.SeriesId; private set => SetProperty(_document.SeriesId, value, _document, (u, n) => u.SeriesId = n); }
        public string SeriesCode { get => _document.SeriesCode; private set => SetProperty(_document.SeriesCode, value, _document, (u, n) => u.SeriesCode = n); }
        /// <summary>
        /// Public setters such as Number, the dates, the quantities and the lot can be edited
        /// directly; each real change sets HasChanges through the PropertyChanged handler.
        /// </summary>
        public int Number { get => _document.Number; set => SetProperty(_document.Number, value, _document, (u, n) => u.Number = n); }
        public Guid? DocumentStatusId { get => _document.DocumentStatusId; private set => SetProperty(_document.DocumentStatusId, value, _document, (u, n) => u.DocumentStatusId = n); }
        /// <summary>
        /// Read-only, so it cannot be changed through this model and raises no notification.
        /// </summary>
        public string? Barcode => _document.Barcode;
        public DateTime Date { get => _document.Date; set => SetProperty(_document.Date, value, _document, (u, n) => u.Date = n); }
        public Guid? RelatedDocumentId { get => _document.RelatedDocumentId; private set => SetProperty(_document.RelatedDocumentId, value, _document, (u, n) => u.RelatedDocumentId = n); }
        public Guid? OriginLocationId { get => _document.OriginLocationId; private set => SetProperty(_document.OriginLocationId, value, _document, (u, n) => u.OriginLocationId = n); }
        public string? OriginLocationName { get => _document.OriginLocationName; private set => SetProperty(_document.OriginLocationName, value, _document, (u, n) => u.OriginLocationName = n); }
        public string? OriginLocationAddress { get => _document.OriginLocationAddress; private set => SetProperty(_document.OriginLocationAddress, value, _document, (u, n) => u.OriginLocationAddress = n); }
        public string? OriginLocationCity { get => _document.OriginLocationCity; private set => SetProperty(_document.OriginLocationCity, value, _document, (u, n) => u.OriginLocationCity = n); }
        public string? OriginLocationPostalCode { get => _document.OriginLocationPostalCode; private set => SetProperty(_document.OriginLocationPostalCode, value, _document, (u, n) => u.OriginLocationPostalCode = n); }
        public string? OriginLocationCountryName { get => _document.OriginLocationCountryName; private set => SetProperty(_document.OriginLocationCountryName, value, _document, (u, n) => u.OriginLocationCountryName = n); }
        public Guid? CustomerId { get => _document.CustomerId; private set => SetProperty(_document.CustomerId, value, _document, (u, n) => u.CustomerId = n); }
        public string? CustomerName { get => _document.CustomerName; private set => SetProperty(_document.CustomerName, value, _document, (u, n) => u.CustomerName = n); }
        public Guid? SupplierId { get => _document.SupplierId; private set => SetProperty(_document.SupplierId, value, _document, (u, n) => u.SupplierId = n); }
        public string? SupplierName { get => _document.SupplierName; private set => SetProperty(_document.SupplierName, value, _document, (u, n) => u.SupplierName = n); }
        public string? SupplierDocumentReference { get => _document.SupplierDocumentReference; set => SetProperty(_document.SupplierDocumentReference, value, _document, (u, n) => u.SupplierDocumentReference = n); }
        public Guid? DestinationLocationId { get => _document.DestinationLocationId; private set => SetProperty(_document.DestinationLocationId, value, _document, (u, n) => u.DestinationLocationId = n); }
        public string? DestinationLocationName { get => _document.DestinationLocationName; private set => SetProperty(_document.DestinationLocationName, value, _document, (u, n) => u.DestinationLocationName = n); }
        public string? DestinationLocationAddress { get => _document.DestinationLocationAddress; private set => SetProperty(_document.DestinationLocationAddress, value, _document, (u, n) => u.DestinationLocationAddress = n); }
        public string? DestinationLocationCity { get => _document.DestinationLocationCity; private set => SetProperty(_document.DestinationLocationCity, value, _document, (u, n) => u.DestinationLocationCity = n); }
        public string? DestinationLocationPostalCode { get => _document.DestinationLocationPostalCode; private set => SetProperty(_document.DestinationLocationPostalCode, value, _document, (u, n) => u.DestinationLocationPostalCode = n); }
        public string? DestinationLocationCountryName { get => _document.DestinationLocationCountryName; private set => SetProperty(_document.DestinationLocationCountryName, value, _document, (u, n) => u.DestinationLocationCountryName = n); }
        public Guid? ProductId { get => _document.ProductId; private set => SetProperty(_document.ProductId, value, _document, (u, n) => u.ProductId = n); }
        public Guid? BOMId { get => _document.BOMId; private set => SetProperty(_document.BOMId, value, _document, (u, n) => u.BOMId = n); }
        public Guid? DriverId { get => _document.DriverId; private set => SetProperty(_document.DriverId, value, _document, (u, n) => u.DriverId = n); }
        public string? DriverName { get => _document.DriverName; private set => SetProperty(_document.DriverName, value, _document, (u, n) => u.DriverName = n); }
        public Guid? VehicleId { get => _document.VehicleId; private set => SetProperty(_document.VehicleId, value, _document, (u, n) => u.VehicleId = n); }
        public string? VehicleModel { get => _document.VehicleModel; private set => SetProperty(_document.VehicleModel, value, _document, (u, n) => u.VehicleModel = n); }
        public string? VehicleLicensePlate { get => _document.VehicleLicensePlate; private set => SetProperty(_document.VehicleLicensePlate, value, _document, (u, n) => u.VehicleLicensePlate = n); }
        public DateTime? LayDate { get => _document.LayDate; set => SetProperty(_document.LayDate, value, _document, (u, n) => u.LayDate = n); }
        public DateTime? ProductionDate { get => _document.ProductionDate; set => SetProperty(_document.ProductionDate, value, _document, (u, n) => u.ProductionDate = n); }
        public DateTime? DispatchDate { get => _document.DispatchDate; set => SetProperty(_document.DispatchDate, value, _document, (u, n) => u.DispatchDate = n); }
        public DateTime? EstimatedArrivalDate { get => _document.EstimatedArrivalDate; set => SetProperty(_document.EstimatedArrivalDate, value, _document, (u, n) => u.EstimatedArrivalDate = n); }
        public double? ProductionQuantity { get => _document.ProductionQuantity; set => SetProperty(_document.ProductionQuantity, value, _document, (u, n) => u.ProductionQuantity = n); }
        public string? ProductionLot { get => _document.ProductionLot; set => SetProperty(_document.ProductionLot, value, _document, (u, n) => u.ProductionLot = n); }
        public DateTime? ShipmentDate { get => _document.ShipmentDate; set => SetProperty(_document.ShipmentDate, value, _document, (u, n) => u.ShipmentDate = n); }
        public double TotalQuantity { get => _document.TotalQuantity; set => SetProperty(_document.TotalQuantity, value, _document, (u, n) => u.TotalQuantity = n); }

        /// <summary>
        /// Setting a DocumentType stores it and then copies its Id, Code and Description onto the
        /// entity. Null gives a null id and empty text; for example, null yields DocumentTypeId
        /// null and DocumentTypeCode "". The copies are written even when the navigation value
        /// itself did not change.
        /// </summary>
        public DocumentType? DocumentType { get => _document.DocumentType; set { SetProperty(_document.DocumentType, value, _document, (u, n) => u.DocumentType = n); DocumentTypeId = value?.Id; DocumentTypeCode = value?.Code ?? ""; DocumentTypeDescription = value?.Description ?? ""; } }
        public Series? Series { get => _document.Series; set { SetProperty(_document.Series, value, _document, (u, n) => u.Series = n); SeriesId = value?.Id; SeriesCode = value?.Code ?? ""; } }
        public DocumentStatus? DocumentStatus { get => _document.DocumentStatus; set { SetProperty(_document.DocumentStatus, value, _document, (u, n) => u.DocumentStatus = n); DocumentStatusId = value?.Id; } }
        public Document? RelatedDocument { get => _document.RelatedDocument; set { SetProperty(_document.RelatedDocument, value, _document, (u, n) => u.RelatedDocument = n); RelatedDocumentId = value?.Id; } }
        /// <summary>
        /// Keeps SupplierId and SupplierName in step with the assigned Supplier, and Customer below
        /// does the same; each copy that changes raises its own PropertyChanged.
        /// </summary>
        public Supplier? Supplier { get => _document.Supplier; set { SetProperty(_document.Supplier, value, _document, (u, n) => u.Supplier = n); SupplierId = value?.Id; SupplierName = value?.Name ?? string.Empty; } }
        public Customer? Customer { get => _document.Customer; set { SetProperty(_document.Customer, value, _document, (u, n) => u.Customer = n); CustomerId = value?.Id; CustomerName = value?.Name ?? string.Empty; } }
        /// <summary>
        /// Copies six location fields onto the entity. The country name is read through a
        /// null-conditional, so a location with no Country gives OriginLocationCountryName as an
        /// empty string, and DestinationLocation below does the same.
        /// </summary>
        public Location? OriginLocation { get => _document.OriginLocation; set { SetProperty(_document.OriginLocation, value, _document, (u, n) => u.OriginLocation = n); OriginLocationId = value?.Id; OriginLocationName = value?.Name ?? string.Empty; OriginLocationAddress = value?.Address ?? string.Empty; OriginLocationCity = value?.City ?? string.Empty; OriginLocationPostalCode = value?.PostalCode ?? string.Empty; OriginLocationCountryName = value?.Country?.Name ?? string.Empty; } }
        public Location? DestinationLocation { get => _document.DestinationLocation; set { SetProperty(_document.DestinationLocation, value, _document, (u, n) => u.DestinationLocation = n); DestinationLocationId = value?.Id; DestinationLocationName = value?.Name ?? string.Empty; DestinationLocationAddress = value?.Address ?? string.Empty; DestinationLocationCity = value?.City ?? string.Empty; DestinationLocationPostalCode = value?.PostalCode ?? string.Empty; DestinationLocationCountryName = value?.Country?.Name ?? string.Empty; } }
        /// <summary>
        /// Declared non-nullable, but the setter still handles null and then sets ProductId to
        /// null.
        /// </summary>
        public Product Product { get => _document.Product; set { SetProperty(_document.Product, value, _document, (u, n) => u.Product = n); ProductId = value?.Id; } }
        public BOM? BOM { get => _document.BOM; set { SetProperty(_document.BOM, value, _document, (u, n) => u.BOM = n); BOMId = value?.Id; } }
        public Driver? Driver { get => _document.Driver; set { SetProperty(_document.Driver, value, _document, (u, n) => u.Driver = n); DriverId = value?.Id; DriverName = value?.Name ?? string.Empty; } }
        public Vehicle? Vehicle { get => _document.Vehicle; set { SetProperty(_document.Vehicle, value, _document, (u, n) => u.Vehicle = n); VehicleId = value?.Id; VehicleModel = value?.Model ?? string.Empty; VehicleLicensePlate = value?.LicensePlate ?? string.Empty; } }

        /// <summary>
        /// Recomputed on every read as a new list and raises no change notification. It gathers the
        /// destination handling unit of every allocation on every line, skips null ones and keeps
        /// duplicates; for example, two allocations pointing to the same unit give that unit twice.
        /// </summary>
        public List<HandlingUnit> HandlingUnits => [.. DocumentLines.SelectMany(dl => dl.DocumentLineAllocations).Where(dla => dla.DestinationHandlingUnit != null).Select(dla => dla.DestinationHandlingUnit)];
    }
}
