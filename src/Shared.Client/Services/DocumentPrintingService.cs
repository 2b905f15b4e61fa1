/*
 * Prints a stored document, or its labels, through a report layout chosen by id. Both public
 * methods load the document with a fixed include graph, fetch the report file, resolve the report
 * manager from the service locator, read the company record and pass the report manager named data
 * sets. PrintDocument can add QR code parts built from the document and its related documents;
 * PrintLabels can narrow the allocations to one handling unit. A missing document or report file
 * throws before anything reaches the printer.
 */
using System.Collections;
using Reporting.Interfaces;
using Shared.Client.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using Shared.QR;

namespace Shared.Client.Services
{
    public class DocumentPrintingService
    {

        private readonly ICompanyService _companyService;
        private readonly IDocumentService _documentService;
        private readonly IReportFileService _reportFileService;

        public DocumentPrintingService(ICompanyService companyService, IDocumentService documentService, IReportFileService reportFileService)
        {
            _companyService = companyService;
            _documentService = documentService;
            _reportFileService = reportFileService;
        }

        /// <summary>
        /// Loads the document with everything the layouts read: type, origin location and its
        /// parent, destination, driver, vehicle, and each line's product (with production system
        /// and grade), unit of measure and allocations with their handling unit, product, lot and
        /// unit. A null result is passed back, and both callers then throw.
        /// </summary>
        private async Task<Document> FindDocument(Guid documentId)
        {
            var includes = new string[] {
                    nameof(Document.DocumentType),
                    nameof(Document.OriginLocation),
                    nameof(Document.OriginLocation) + "." + nameof(Document.OriginLocation.Parent),
                    nameof(Document.DestinationLocation),
                    nameof(Document.Driver),
                    nameof(Document.Vehicle),
                    nameof(Document.DocumentLines),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.Product),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.UOM),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.Product),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.Product) + "." + nameof(Product.EggProductionSystem),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.Product) + "." + nameof(Product.EggGrade),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.DestinationHandlingUnit),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.Product),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.Lot),
                    nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.UOM)
                };

            var document = await _documentService.FindByIdAsync(documentId, includes);

            return await _documentService.FindByIdAsync(documentId, includes);
        }

        public async Task PrintDocument(Guid documentId, string printer, string reportId, int numCopies, bool printQR = false)
        {
            var documentToPrint = await FindDocument(documentId);
            if (documentToPrint == null)
            {
                throw new Exception("Documento não encontrado");
            }

            // The report is looked up only after the document is known to exist, so an unknown
            // document is reported before an unknown report id.
            var reportFile = await _reportFileService.FindByIdAsync(reportId, true);
            if (reportFile == null)
                throw new Exception("Relatório " + reportId + " não encontrado");

            // The report manager comes from the service locator, not the constructor, so it must
            // be registered there before printing or this call fails.
            IReportManager reportManager = ServiceLocator.GetRequiredService<IReportManager>();

            var company = await _companyService.GetAsync();

            // Starts empty so the QRCodes data set is always present; when printQR is false, the
            // report receives it with no rows.
            QRCodePart[] qrCodeParts = new QRCodePart[] { };
            if (printQR == true)
            {
                DocumentQRService documentQRService = new DocumentQRService();
                // QR content covers the document and its related documents loaded with only their
                // lines, separately from the fuller graph used for the Document data set.
                var allDocumentsWithDocLines = await _documentService.GetDocumentWithRelatedList(documentId, new[] {
                    nameof(Document.DocumentLines)
                });
                var serialized = documentQRService.SerializeDocuments(allDocumentsWithDocLines);
                qrCodeParts = serialized.GetParts().ToArray();
            }

            // Each data set is a sequence keyed by the name the layout binds to. Company and
            // document are single-row arrays, and the document is wrapped in DocumentModel.
            var dataSets = new Dictionary<string, IEnumerable>
            {
               { "Company", new[] { company } },
               { "Document", new[] { new DocumentModel(documentToPrint) } },
               { "QRCodes", qrCodeParts }
            };

            await reportManager.Print(reportFile, printer, numCopies, dataSets);
        }

        public async Task PrintLabels(Guid documentId, string printer, string reportId, int numCopies, Guid? handlingUnitId = null)
        {
            // The handling-unit filter below edits only this loaded copy, and this method never
            // saves it. For example, allocations to units A, B and A with handlingUnitId A leave
            // two; a unit matching none leaves every line without allocations.
            var documentToPrint = await FindDocument(documentId);
            if (documentToPrint == null)
            {
                throw new Exception("Documento não encontrado");
            }

            // Only the given handling unit's label, when one is given
            if (handlingUnitId != null)
                documentToPrint.DocumentLines?.ForEach(dl => dl.DocumentLineAllocations?.RemoveAll(dla => dla.DestinationHandlingUnitId != handlingUnitId));

            var reportFile = await _reportFileService.FindByIdAsync(reportId, true);
            if (reportFile == null)
                throw new Exception("Relatório " + reportId + " não encontrado");

            IReportManager reportManager = ServiceLocator.GetRequiredService<IReportManager>();

            var company = await _companyService.GetAsync();

            // Labels get no QRCodes data set, unlike PrintDocument.
            var dataSets = new Dictionary<string, IEnumerable>
            {
               { "Company", new[] { company } },
               { "Document", new[] { new DocumentModel(documentToPrint) } },
            };

            await reportManager.Print(reportFile, printer, numCopies, dataSets);
        }
    }
}
