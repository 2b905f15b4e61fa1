/*
 * Validates a whole document in three stages, header, lines and packaging material allocations,
 * and Validate runs them in that order and returns the first failure. The header stage has to pass
 * first, because the later stages read DocumentType and DocumentStatus without checking them for
 * null. Line checks and packaging checks are handed to the per-line and per-allocation validators
 * held in fields, and each of these stops at the first item that fails.
 */
using Shared.Data.Entities;
using Shared.Data.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Common.Validators
{
	public class DocumentValidator
	{

		private readonly DocumentLineValidator _documentLineValidator = new();

		private readonly PackagingMaterialAllocationValidator _packagingMaterialAllocationValidator = new();

		/// <summary>
		/// Checks what each operation type needs: a customer for sales, a supplier for purchases,
		/// origin and destination when stock is affected, and a driver and vehicle for
		/// displacements.
		/// </summary>
		public ValidationResult ValidateHeader(Document document)
		{
			if (document.DocumentType == null)
				return ValidationResult.Fail("Tipo de documento inválido ou vazio");

			if (document.Series == null)
				return ValidationResult.Fail("Série inválida ou vazia");

			if (document.DocumentStatus == null)
				return ValidationResult.Fail("Estado inválido ou vazio");

			if (document.DocumentType.OperationType == OperationType.Sale && document.Customer == null)
				return ValidationResult.Fail("Cliente inválido ou vazio");

			if (document.DocumentType.OperationType == OperationType.Purchase && document.Supplier == null)
				return ValidationResult.Fail("Fornecedor inválido ou vazio");

			// Location checks apply only when the document type affects stock, and the operation
			// sets match those in DocumentLineAllocationValidator.
			if (document.DocumentType.AffectsStock)
			{
				if (document.DocumentType.OperationType == OperationType.Correction ||
				   document.DocumentType.OperationType == OperationType.Sale ||
				   document.DocumentType.OperationType == OperationType.Transfer ||
				   document.DocumentType.OperationType == OperationType.Displacement)
				{
					if (document.OriginLocation == null)
						return ValidationResult.Fail("Origem inválida ou vazia");
				}

				if (document.DocumentType.OperationType == OperationType.Correction ||
					document.DocumentType.OperationType == OperationType.Purchase ||
					document.DocumentType.OperationType == OperationType.Transfer ||
					document.DocumentType.OperationType == OperationType.Displacement)
				{
					if (document.DestinationLocation == null)
						return ValidationResult.Fail("Destino inválido ou vazio");
				}

				
			}


			// Displacements need a driver and a vehicle whether or not the type affects stock.
			if (document.DocumentType.OperationType == OperationType.Displacement)
			{
				
				if (document.Driver == null)
					return ValidationResult.Fail("Motorista inválido ou vazio");

				if (document.Vehicle == null)
					return ValidationResult.Fail("Viatura inválida ou vazia");
			}

			return ValidationResult.Success();
		}


		public ValidationResult ValidateLines(Document document)
		{
			// A document with no lines fails at once, while a null or empty allocation list on a
			// single line is handled by the line validator.
			if (document.DocumentLines == null || document.DocumentLines.Count() == 0)
				return ValidationResult.Fail("Documento sem linhas!");


			foreach (var documentLine in document.DocumentLines)
			{
                var result = _documentLineValidator.Validate(documentLine, document.DocumentType, document.DocumentStatus);

				if (!result.IsValid)
					return result;
			}

			// A finished document must move something: allocation quantities across all lines are
			// summed, with a line's null list treated as empty, and a total of 0 fails.
			if (document.DocumentStatus.Code == "finished")
			{
				var total = document.DocumentLines.SelectMany(dl => dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>()).Sum(dla => dla.Quantity);

				if (total == 0)
					return ValidationResult.Fail("Para fechar o documento tem que haver algo a movimentar");

			}

            return ValidationResult.Success();
		}

		public ValidationResult ValidatePackagingMaterialAllocations(Document document)
		{
			// Packaging allocations are optional, so a document with none passes this stage.
			if (document.PackagingMaterialAllocations == null || document.PackagingMaterialAllocations.Count() == 0)
			{
				return ValidationResult.Success();
			}

			foreach (var packagingMaterialAllocation in document.PackagingMaterialAllocations)
			{
				var result = _packagingMaterialAllocationValidator.Validate(packagingMaterialAllocation, document.DocumentType);

				if (!result.IsValid)
					return result;
			}


			return ValidationResult.Success();
		}

		public ValidationResult Validate(Document document)
		{
			var resHeader = ValidateHeader(document);
			if(!resHeader.IsValid) return resHeader;

			var resLines = ValidateLines(document);
			if (!resLines.IsValid) return resLines;

			var resPmAs = ValidatePackagingMaterialAllocations(document);
			if(!resPmAs.IsValid) return resPmAs;

			return ValidationResult.Success();
		}
	}
}
