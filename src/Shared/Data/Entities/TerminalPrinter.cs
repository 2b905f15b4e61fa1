/*
 * Named printer attached to a Terminal through TerminalId.
 */
namespace Shared.Data.Entities
{
	public class TerminalPrinter : BaseDBEntity
	{
		public Guid? TerminalId { get; set; }

		public Terminal? Terminal { get; set; }

		public string? Name { get; set; }
	}
}
