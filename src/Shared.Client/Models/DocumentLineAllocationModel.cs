/*
 * Wraps a DocumentLineAllocation entity so a client UI can bind to it. Every property reads
 * straight from the wrapped entity, and setters write back through the toolkit's SetProperty
 * overload, which raises a change notification only when the value differs. The Product, Lot, UOM
 * and OriginHandlingUnit setters also copy the related object's Id into the matching key field.
 * Several setters re-announce OriginName, a display string built from the origin location, lot and
 * origin handling unit. The constructor that takes an existing entity checks that each set
 * product, lot and UOM key comes with its loaded object.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using System;

namespace Shared.Client.Models {

public class DocumentLineAllocationModel : ObservableObject {

   /// <summary>
   /// The wrapped entity. GetDocumentLineAllocation hands out this same instance, so edits made
   /// through the model land on the object the caller holds.
   /// </summary>
   private readonly DocumentLineAllocation _documentLineAllocation;

   public DocumentLineAllocationModel() {
      _documentLineAllocation = new DocumentLineAllocation();
   }

   /// <summary>
   /// Throws when ProductId, LotId or UOMId has a value but the matching navigation is null, with
   /// the property name as the message. An entity loaded without its related objects is therefore
   /// refused at construction rather than bound with gaps.
   /// </summary>
   private void ValidateRelations() {

      if (this._documentLineAllocation.ProductId.HasValue && this._documentLineAllocation.Product == null) {
         throw new Exception(nameof(Product));
      }

      if (this._documentLineAllocation.LotId.HasValue && this._documentLineAllocation.Lot == null) {
         throw new Exception(nameof(Lot));
      }

      if (this._documentLineAllocation.UOMId.HasValue && this._documentLineAllocation.UOM == null) {
         throw new Exception(nameof(UOM));
      }
   }

   public DocumentLineAllocationModel(DocumentLineAllocation documentLineAllocation) {

      this._documentLineAllocation = documentLineAllocation;
      ValidateRelations();
   }

   public DocumentLineAllocation GetDocumentLineAllocation() {
      return this._documentLineAllocation;
   }

   public Guid? DocumentLineId {
      get => this._documentLineAllocation.DocumentLineId;
      // SetProperty compares the old and new values with the default equality comparer. Only when
      // they differ does it run the lambda on the entity and raise PropertyChanged for this
      // property.
      set => SetProperty(this._documentLineAllocation.DocumentLineId, value, this._documentLineAllocation, (u, n) => u.DocumentLineId = n);
   }

   /// <summary>
   /// This is read-only here. It changes only through the Product setter, which keeps the key in
   /// step with the object.
   /// </summary>
   public Guid? ProductId => this._documentLineAllocation.ProductId;

   public double Quantity {
      get => this._documentLineAllocation.Quantity;
      set => SetProperty(this._documentLineAllocation.Quantity, value, this._documentLineAllocation, (u, n) => u.Quantity = n);
   }

   public Guid? LotId => this._documentLineAllocation.LotId;

   public Guid? DestinationHandlingUnitId {
      get => this._documentLineAllocation.DestinationHandlingUnitId;
      set => SetProperty(this._documentLineAllocation.DestinationHandlingUnitId, value, this._documentLineAllocation, (u, n) => u.DestinationHandlingUnitId = n);
   }

   public Guid? UOMId => this._documentLineAllocation.UOMId;

   public DateTime? LayDate {
      get => this._documentLineAllocation.LayDate;
      set => SetProperty(this._documentLineAllocation.LayDate, value, this._documentLineAllocation, (u, n) => u.LayDate = n);
   }

   public string EggProducerCode {
      get => this._documentLineAllocation.EggProducerCode;
      set => SetProperty(this._documentLineAllocation.EggProducerCode, value,this._documentLineAllocation,(u,n)=>u.EggProducerCode=n);
   }

   public Guid? OriginLocationId {
      get => this._documentLineAllocation.OriginLocationId;
      set => SetProperty(this._documentLineAllocation.OriginLocationId, value, this._documentLineAllocation, (u, n) => u.OriginLocationId = n);
   }

   public Guid? DestinationLocationId {
      get => this._documentLineAllocation.DestinationLocationId;
      set => SetProperty(this._documentLineAllocation.DestinationLocationId, value, this._documentLineAllocation, (u, n) => u.DestinationLocationId = n);
   }

   public Product Product {
      get => this._documentLineAllocation.Product;
      set {
         SetProperty( this._documentLineAllocation.Product,value,this._documentLineAllocation,(u,n)=>u.Product=n);
         // The key is written after SetProperty has already raised the Product notification, and
         // no notification is raised for ProductId itself.
         this._documentLineAllocation.ProductId=value?.Id;
      }
   }

   public Location OriginLocation {
      get => this._documentLineAllocation.OriginLocation;
      set {
         SetProperty( this._documentLineAllocation.OriginLocation,value,this._documentLineAllocation,(u,n)=>u.OriginLocation=n);
         this._documentLineAllocation.OriginLocationId = value?.Id;
         OnPropertyChanged(nameof(OriginName));
      }

   }

   public Location DestinationLocation {
      get => this._documentLineAllocation.DestinationLocation;
      set {
         SetProperty( this._documentLineAllocation.DestinationLocation,value,this._documentLineAllocation,(u,n)=>u.DestinationLocation=n);
      }
   }

   public Lot Lot {
      get => this._documentLineAllocation.Lot;

      set {
         SetProperty( this._documentLineAllocation.Lot, value, this._documentLineAllocation, (u, n) => u.Lot = n);
         this._documentLineAllocation.LotId = value?.Id;
         OnPropertyChanged(nameof(OriginName));
      }
   }

   public HandlingUnit? DestinationHandlingUnit {
      set => SetProperty(this._documentLineAllocation.DestinationHandlingUnit, value, this._documentLineAllocation, (u, n) => u.DestinationHandlingUnit = n);
      get => this._documentLineAllocation.DestinationHandlingUnit;
   }

   public HandlingUnit? OriginHandlingUnit {
      set {
         SetProperty(this._documentLineAllocation.OriginHandlingUnit, value, this._documentLineAllocation, (u, n) => u.OriginHandlingUnit = n);
         this._documentLineAllocation.OriginHandlingUnitId=value?.Id;
         OnPropertyChanged(nameof(OriginName));
      }
      get => this._documentLineAllocation.OriginHandlingUnit;
   }

   public UOM UOM {
      get => this._documentLineAllocation.UOM;
      set {
         SetProperty( this._documentLineAllocation.UOM, value, this._documentLineAllocation, (u, n) => u.UOM = n);
         this._documentLineAllocation.UOMId = value?.Id;

         OnPropertyChanged(nameof(OriginName));
      }
   }

   /// <summary>
   /// Joins the origin location name with " - ", followed by the lot code and the origin handling
   /// unit label when those exist. For example, location "Bay 3" with lot "L7" and no handling unit
   /// gives "Bay 3 - L7". Without an origin location the result is empty, even if a lot is set.
   /// </summary>
   public String OriginName {
      get {
         if (this.OriginLocation == null) {
            return String.Empty;
         }

         List<String?> names = new List<String?> {  this.OriginLocation.Name };
        
         if (this.Lot != null) {
            names.Add(this.Lot.Code);
         }

         if (this.OriginHandlingUnit != null) {
            names.Add(this.OriginHandlingUnit.LabelCode);
         }

         return String.Join(" - ", names);
      }

   }

   public void RegenerateLotCode() {
   }

}

}
