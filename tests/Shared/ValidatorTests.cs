/*
 * Tests the document, line, allocation and packaging validators. A fully valid object is built: a
 * finished displacement that affects stock, with a raw-egg line split 4 and 6 and one consumed
 * packaging item. Copies of it are then broken one field at a time. Each copy must fail with
 * exactly the expected message. Changes paired with an empty message must still pass, which shows
 * how operation type, stock effect, status, tracking type and product type change the checks.
 */
using Data.Entities.Enums;
using Shared.Common;
using Shared.Common.Validators;
using Shared.Data.Entities;
using Shared.Data.Enums;

namespace Tests.Shared
{
	public class ValidatorTests
	{
		// Each rule breaks a fresh valid object; an empty reason means the change keeps it valid.
		private static void AssertRules<T>(Func<T> valid, Func<T, ValidationResult> validate, params (Action<T> Break, string Reason)[] rules)
		{
			// The untouched object must pass first. Each rule calls valid() again, so no earlier
			// break carries over. The expected result is a newly built ValidationResult, so
			// Assert.Equal passes only if ValidationResult compares by value.
			Assert.Equal(ValidationResult.Success(), validate(valid()));
			foreach (var (breakRule, reason) in rules)
			{
				var subject = valid();
				breakRule(subject);
				Assert.Equal(new ValidationResult(reason == "", reason), validate(subject));
			}
		}

		/// <summary>
		/// Lot tracking plus the raw-egg type make allocations need a lot, a lay date and a
		/// producer code.
		/// </summary>
		private static Product RawEgg() => new() { StockTrackingType = new() { Code = "lot" }, ProductType = new() { Code = "rawegg" } };

		private static DocumentLineAllocation Allocation(double quantity) => new()
		{
			Product = RawEgg(),
			Quantity = quantity,
			Lot = new() { Code = "L1", EggProducerCode = "PT1" },
			LayDate = new DateTime(2024, 3, 5),
			OriginLocation = new(),
			DestinationLocation = new()
		};

		/// <summary>
		/// The quantity of 10 equals the allocation sum 4 + 6.
		/// </summary>
		private static DocumentLine Line() => new() { Product = RawEgg(), UOM = new(), Quantity = 10, DocumentLineAllocations = new() { Allocation(4), Allocation(6) } };

		private static PackagingMaterialAllocation Packaging() => new()
		{
			Product = new() { StockTrackingType = new() { Code = "lot" }, ProductType = new() { Code = "packaging" } },
			StockMovementType = StockMovementType.Consumption,
			Lot = new() { Code = "C1" },
			OriginLocation = new(),
			DestinationLocation = new()
		};

		private static Document Displacement() => new()
		{
			DocumentType = new() { OperationType = OperationType.Displacement, AffectsStock = true },
			Series = new(),
			DocumentStatus = new() { Code = "finished" },
			OriginLocation = new(),
			DestinationLocation = new(),
			Driver = new(),
			Vehicle = new(),
			DocumentLines = new() { Line() },
			PackagingMaterialAllocations = new() { Packaging() }
		};

		[Fact]
		public void DocumentValidator_checks_header_lines_and_packaging()
		{
			// A displacement needs origin, destination, driver and vehicle. Switching to Sale or
			// Purchase fails on the missing customer or supplier. Once that party is set, a sale
			// may drop the destination and a purchase the origin, and without stock effect neither
			// location is needed. The zero-quantity rule clears AffectsStock because the line sum
			// check is then skipped, leaving only the rule that something must move. A null
			// packaging list passes.
			AssertRules(Displacement, new DocumentValidator().Validate,
				(d => d.DocumentType = null, "Tipo de documento inválido ou vazio"),
				(d => d.Series = null, "Série inválida ou vazia"),
				(d => d.DocumentStatus = null, "Estado inválido ou vazio"),
				(d => d.DocumentType.OperationType = OperationType.Sale, "Cliente inválido ou vazio"),
				(d => d.DocumentType.OperationType = OperationType.Purchase, "Fornecedor inválido ou vazio"),
				(d => d.OriginLocation = null, "Origem inválida ou vazia"),
				(d => d.DestinationLocation = null, "Destino inválido ou vazio"),
				(d => d.Driver = null, "Motorista inválido ou vazio"),
				(d => d.Vehicle = null, "Viatura inválida ou vazia"),
				(d => { d.DocumentType.OperationType = OperationType.Sale; d.Customer = new(); d.DestinationLocation = null; }, ""),
				(d => { d.DocumentType.OperationType = OperationType.Purchase; d.Supplier = new(); d.OriginLocation = null; }, ""),
				(d => { d.DocumentType.AffectsStock = false; d.OriginLocation = null; d.DestinationLocation = null; }, ""),
				(d => d.DocumentLines = new(), "Documento sem linhas!"),
				(d => d.DocumentLines[0].UOM = null, "Existem linhas sem unidade"),
				(d => { d.DocumentType.AffectsStock = false; d.DocumentLines[0].DocumentLineAllocations.ForEach(a => a.Quantity = 0); }, "Para fechar o documento tem que haver algo a movimentar"),
				(d => d.PackagingMaterialAllocations[0].Product = null, "Existem detalhes de embalamento sem produto"),
				(d => d.PackagingMaterialAllocations = null, ""));
		}

		[Fact]
		public void DocumentLineValidator_checks_product_unit_quantity_and_allocations()
		{
			var type = new DocumentType { OperationType = OperationType.Transfer, AffectsStock = true };
			var status = new DocumentStatus { Code = "finished" };
			// A section line needs no product. The zero-quantity rule also clears the allocations,
			// since 0 would otherwise clash with their sum of 10. Setting 9 against 4 + 6 triggers
			// the mismatch.
			AssertRules(Line, l => new DocumentLineValidator().Validate(l, type, status),
				(l => { l.LineType = "section"; l.Product = null; }, ""),
				(l => l.Product = null, "Existem linhas sem produto"),
				(l => l.UOM = null, "Existem linhas sem unidade"),
				(l => { l.Quantity = 0; l.DocumentLineAllocations = null; }, "Existem linhas sem quantidade"),
				(l => l.Quantity = 9, "A quantidade da linha não corresponde à soma das alocações"),
				(l => l.DocumentLineAllocations[1].Lot = null, "Existem detalhes de linha sem Lote atribuido"));

			var draft = new DocumentStatus { Code = "draft" };
			// In draft status a line with no quantity and no allocations passes, so those checks
			// apply when the status is finished.
			Assert.True(new DocumentLineValidator().Validate(new DocumentLine { Product = RawEgg(), UOM = new() }, type, draft).IsValid);
			var noStock = new DocumentType { OperationType = OperationType.Transfer };
			var mismatch = Line();
			mismatch.Quantity = 1;
			// Without AffectsStock, a quantity of 1 against allocations that sum to 10 is
			// accepted.
			Assert.True(new DocumentLineValidator().Validate(mismatch, noStock, status).IsValid);
		}

		/// <summary>
		/// Each row states whether the operation needs an allocation origin and a destination.
		/// Return needs neither.
		/// </summary>
		[Theory]
		[InlineData(OperationType.Displacement, true, true)]
		[InlineData(OperationType.Correction, true, true)]
		[InlineData(OperationType.Sale, true, false)]
		[InlineData(OperationType.Purchase, false, true)]
		[InlineData(OperationType.Return, false, false)]
		public void DocumentLineAllocationValidator_checks_each_rule(OperationType operation, bool needsOrigin, bool needsDestination)
		{
			var type = new DocumentType { OperationType = operation };
			// A whitespace lot code counts as no lot. With tracking none a missing lot is not
			// reported, but the raw egg still fails on the producer code, which lives on the lot.
			// A plain egg product needs neither a lay date nor a producer code.
			AssertRules(() => Allocation(1), a => new DocumentLineAllocationValidator().Validate(a, type),
				(a => a.Product = null, "Existem detalhes de linha sem produto"),
				(a => a.Product.StockTrackingType = null, "Existem detalhes de linha com produto sem tipo de rastreabilitdade"),
				(a => a.Product.ProductType = null, "Existem detalhes de linha com produto sem tipo de produto"),
				(a => a.OriginLocation = null, needsOrigin ? "Existem detalhes de linha com origem inválida ou vazia" : ""),
				(a => a.DestinationLocation = null, needsDestination ? "Existem detalhes de linha com destino inválido ou vazio" : ""),
				(a => a.Lot = null, "Existem detalhes de linha sem Lote atribuido"),
				(a => a.Lot.Code = " ", "Existem detalhes de linha sem Lote atribuido"),
				(a => a.LayDate = null, "Existem detalhes de linha sem Data Postura"),
				(a => a.Lot.EggProducerCode = "", "Existem detalhes de linha sem Cod. Produtor"),
				(a => { a.Product.StockTrackingType.Code = "none"; a.Lot = null; }, "Existem detalhes de linha sem Cod. Produtor"),
				(a => { a.Product.ProductType.Code = "egg"; a.LayDate = null; a.Lot.EggProducerCode = null; }, ""));
		}

		[Fact]
		public void PackagingMaterialAllocationValidator_checks_each_rule()
		{
			var type = new DocumentType { OperationType = OperationType.Sale };
			// A Correction movement still needs a destination but DAMAGED does not, and a product
			// tracked as none needs no lot.
			AssertRules(Packaging, p => new PackagingMaterialAllocationValidator().Validate(p, type),
				(p => p.Product = null, "Existem detalhes de embalamento sem produto"),
				(p => p.Product.StockTrackingType = null, "Existem detalhes de embalamento com produto sem tipo de rastreabilitdade"),
				(p => p.Product.ProductType = null, "Existem detalhes de embalamento com produto sem tipo de produto"),
				(p => p.StockMovementType = null, "Existem detalhes de embalamento sem tipo de movimento"),
				(p => p.OriginLocation = null, "Existem detalhes de embalamento com origem inválida ou vazia"),
				(p => p.DestinationLocation = null, "Existem detalhes de embalamento com destino inválido ou vazio"),
				(p => { p.StockMovementType = StockMovementType.Correction; p.DestinationLocation = null; }, "Existem detalhes de embalamento com destino inválido ou vazio"),
				(p => { p.StockMovementType = StockMovementType.DAMAGED; p.DestinationLocation = null; }, ""),
				(p => p.Lot = null, "Existem detalhes de embalamento sem Lote atribuido"),
				(p => { p.Product.StockTrackingType.Code = "none"; p.Lot = null; }, ""));
		}
	}
}
