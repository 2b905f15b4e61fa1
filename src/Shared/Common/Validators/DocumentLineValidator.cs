/*
 * Checks one document line and then each of its allocations in turn, stopping at the first
 * failure. Section and note lines pass without any checks. Other lines need a product and a unit.
 * When the document type affects stock, the line quantity must also equal the sum of its
 * allocation quantities, and a null allocation list counts as empty.
 */
using Shared.Data.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Common.Validators
{
	public class DocumentLineValidator
	{

		private readonly DocumentLineAllocationValidator _documentLineAllocationValidator = new();

		public ValidationResult Validate(DocumentLine documentLine, DocumentType documentType, DocumentStatus documentStatus)
		{
			var allocations = documentLine.DocumentLineAllocations ?? new List<DocumentLineAllocation>();


			if (documentLine.LineType == "section" || documentLine.LineType == "note") return ValidationResult.Success();

			if (documentLine.Product == null)
				return ValidationResult.Fail("Existem linhas sem produto");

			if (documentLine.UOM == null)
				return ValidationResult.Fail("Existem linhas sem unidade");


			if (documentType.AffectsStock)
			{
				// Open and draft documents may hold zero or negative quantities, and any other
				// status requires a positive one.
				if (documentStatus.Code != "open" && documentStatus.Code != "draft" && documentLine.Quantity <= 0)
					return ValidationResult.Fail("Existem linhas sem quantidade");


				var allocatedQuantity = allocations.Sum(x => x.Quantity);

				if (documentLine.Quantity != allocatedQuantity)
					return ValidationResult.Fail("A quantidade da linha não corresponde à soma das alocações");
			}
		


			foreach (var documentLineAllocation in allocations)
			{
				var result = _documentLineAllocationValidator.Validate(documentLineAllocation, documentType);

				if (!result.IsValid)
					return result;

			}



			return ValidationResult.Success();
		}
	}
}
