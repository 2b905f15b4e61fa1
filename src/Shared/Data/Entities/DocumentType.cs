/*
 * Document kind with Code, OperationType, AffectsStock and the mappings that say which statuses
 * move stock.
 */
using Shared.Data.Enums;

namespace Shared.Data.Entities
{
	public class DocumentType : BaseDBEntity
	{
		public string? Code { get; set; }

		public string? Description { get; set; }

		public OperationType OperationType { get; set; }

		public bool AffectsStock { get; set; }

		public List<DocumentTypeDocumentStatusMapping>? DocumentTypeDocumentStatusMappings { get; set; }
	}
}
