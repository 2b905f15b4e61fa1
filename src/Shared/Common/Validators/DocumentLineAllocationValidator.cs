/*
 * Checks one stock allocation of a document line against its product and the operation type of the
 * document, and returns the first failure it finds or success.
 */
using Data.Entities.Enums;
using Shared.Data.Entities;
using Shared.Data.Enums;

namespace Shared.Common.Validators
{
	public class DocumentLineAllocationValidator
	{
		public ValidationResult Validate(DocumentLineAllocation documentLineAllocation, DocumentType documentType)
		{
			var typeOfOperation = documentType.OperationType;

			// Product is checked first because every later check reads its tracking type and
			// product type.
			if (documentLineAllocation.Product == null)
				return ValidationResult.Fail("Existem detalhes de linha sem produto");


			if (documentLineAllocation.Product.StockTrackingType == null)
				return ValidationResult.Fail("Existem detalhes de linha com produto sem tipo de rastreabilitdade");

			if (documentLineAllocation.Product.ProductType == null)
				return ValidationResult.Fail("Existem detalhes de linha com produto sem tipo de produto");


			if (documentLineAllocation.Product.ProductType == null)
				return ValidationResult.Fail("Existem detalhes de linha com produto sem tipo de produto");

			// Correction, sale, transfer and displacement require an origin, and purchase does
			// not.
			if (typeOfOperation == OperationType.Correction || typeOfOperation == OperationType.Sale || typeOfOperation == OperationType.Transfer || typeOfOperation == OperationType.Displacement)
			{
				if (documentLineAllocation.OriginLocation == null)
					return ValidationResult.Fail("Existem detalhes de linha com origem inválida ou vazia");
			}

			// Correction, purchase, transfer and displacement require a destination, so
			// correction, transfer and displacement need both ends, while sale needs only an
			// origin.
			if (typeOfOperation == OperationType.Correction || typeOfOperation == OperationType.Purchase || typeOfOperation == OperationType.Transfer || typeOfOperation == OperationType.Displacement)
			{
				if (documentLineAllocation.DestinationLocation == null)
					return ValidationResult.Fail("Existem detalhes de linha com destino inválido ou vazio");
			}

			// Lot-tracked products need a lot with a non-blank code, and the null checks above
			// keep this Code read from throwing.
			if (documentLineAllocation.Product.StockTrackingType.Code == "lot")
			{

				if (documentLineAllocation.Lot == null || string.IsNullOrWhiteSpace(documentLineAllocation.Lot.Code))
					return ValidationResult.Fail("Existem detalhes de linha sem Lote atribuido");

			}


			// Products of type rawegg also need a lay date and a producer code on their lot, and a
			// missing lot fails the producer code check through the null-conditional.
			if (documentLineAllocation.Product.ProductType.Code == "rawegg")
			{
				if (documentLineAllocation.LayDate == null)
					return ValidationResult.Fail("Existem detalhes de linha sem Data Postura");

				if (string.IsNullOrWhiteSpace(documentLineAllocation.Lot?.EggProducerCode))
					return ValidationResult.Fail("Existem detalhes de linha sem Cod. Produtor");
			}


			return ValidationResult.Success();
		}

	}
}
