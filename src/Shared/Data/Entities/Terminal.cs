/*
 * Terminal configuration tied to a type, template, location and series, with separate label and
 * document print settings, each naming a printer, a report, a copy count and an optional printer
 * terminal.
 */
namespace Shared.Data.Entities
{
	public class Terminal : BaseDBEntity
	{
		public string? Code { get; set; }

		public string? Name { get; set; }

		public bool Active { get; set; }

		public Guid? TerminalTypeId { get; set; }

		public TerminalType? TerminalType { get; set; }

		public Guid? TerminalTemplateId { get; set; }

		public TerminalTemplate? TerminalTemplate { get; set; }

		public Guid? LocationId { get; set; }

		public Location? Location { get; set; }

		public Guid? SeriesId { get; set; }

		public Series? Series { get; set; }

		public string? LabelPrinter { get; set; }

		public string? LabelReport { get; set; }

		/// <summary>
		/// A plain int, so it reads 0 when never set.
		/// </summary>
		public int LabelNumCopies { get; set; }

		/// <summary>
		/// Points to another Terminal row; the document side has its own independent pair at
		/// DocumentPrinterTerminalId.
		/// </summary>
		public Guid? LabelPrinterTerminalId { get; set; }

		public Terminal? LabelPrinterTerminal { get; set; }

		public string? DocumentPrinter { get; set; }

		public string? DocumentReport { get; set; }

		public int DocumentNumCopies { get; set; }

		public Guid? DocumentPrinterTerminalId { get; set; }

		public Terminal? DocumentPrinterTerminal { get; set; }
	}
}
