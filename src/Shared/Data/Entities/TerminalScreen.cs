/*
 * Named screen that TerminalTemplateScreen entries reference.
 */
namespace Shared.Data.Entities
{
	public class TerminalScreen : BaseDBEntity
	{
		public string? Name { get; set; }
	}
}
