/*
 * Named template whose screens are listed through TerminalTemplateScreen entries.
 */
namespace Shared.Data.Entities
{
	public class TerminalTemplate : BaseDBEntity
	{
		public string? Name { get; set; }

		public List<TerminalTemplateScreen>? TerminalTemplateScreens { get; set; }
	}
}
