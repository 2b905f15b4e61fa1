/*
 * Report type with string Id and Name, plus two fixed string constants.
 */
namespace Shared.Data.Entities
{
	public class ReportType
	{
		public const string Documents = "documents";

		public const string PalletLabels = "palletLabels";

		public string? Id { get; set; }

		public string? Name { get; set; }
	}
}
