/*
 * Terminal type holding just a nullable Code string.
 */
namespace Shared.Data.Entities
{
	public class TerminalType : BaseDBEntity
	{
		public string? Code { get; set; }
	}
}
