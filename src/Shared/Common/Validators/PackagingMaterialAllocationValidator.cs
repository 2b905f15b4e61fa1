/*
 * Checks one packaging material allocation and returns the first failure it finds. The allocation
 * needs a product with a tracking type and a product type, a movement type and an origin. Some
 * movement types also need a destination, and lot-tracked products need a lot.
 */
using Data.Entities.Enums;
using Shared.Data.Entities;
using Shared.Data.Enums;

namespace Shared.Common.Validators
{
	public class PackagingMaterialAllocationValidator
	{
		public ValidationResult Validate(PackagingMaterialAllocation packagingMaterialAllocation, DocumentType documentType)
		{
			var typeOfOperation = documentType.OperationType;

			if (packagingMaterialAllocation.Product == null)
				return ValidationResult.Fail("Existem detalhes de embalamento sem produto");


			if (packagingMaterialAllocation.Product.StockTrackingType == null)
				return ValidationResult.Fail("Existem detalhes de embalamento com produto sem tipo de rastreabilitdade");

			if (packagingMaterialAllocation.Product.ProductType == null)
				return ValidationResult.Fail("Existem detalhes de embalamento com produto sem tipo de produto");


			if (packagingMaterialAllocation.Product.ProductType == null)
				return ValidationResult.Fail("Existem detalhes de embalamento com produto sem tipo de produto");

			// The movement type decides below whether a destination is needed, so it has to be
			// set.
			if (packagingMaterialAllocation.StockMovementType == null)
				return ValidationResult.Fail("Existem detalhes de embalamento sem tipo de movimento");

			// Unlike document line allocations, an origin is required here whatever the movement
			// type or operation type.
			if (packagingMaterialAllocation.OriginLocation == null)
				return ValidationResult.Fail("Existem detalhes de embalamento com origem inválida ou vazia");

			// Consumption, purchase and correction movements also need a destination, and other
			// movement types pass with an origin alone.
			if (packagingMaterialAllocation.StockMovementType == StockMovementType.Consumption || packagingMaterialAllocation.StockMovementType == StockMovementType.Purchase || packagingMaterialAllocation.StockMovementType == StockMovementType.Correction)
			{
				if (packagingMaterialAllocation.DestinationLocation == null)
					return ValidationResult.Fail("Existem detalhes de embalamento com destino inválido ou vazio");
			}

			// Lot-tracked products need a lot with a non-blank code.
			if (packagingMaterialAllocation.Product.StockTrackingType.Code == "lot")
			{

				if (packagingMaterialAllocation.Lot == null || string.IsNullOrWhiteSpace(packagingMaterialAllocation.Lot.Code))
					return ValidationResult.Fail("Existem detalhes de embalamento sem Lote atribuido");

			}


			return ValidationResult.Success();
		}

	}
}
