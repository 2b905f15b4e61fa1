/*
 * Status row with Code, Description and a display Color string.
 */
namespace Shared.Data.Entities
{
	public class DocumentStatus : BaseDBEntity
	{
		public string? Code { get; set; }

		public string? Description { get; set; }

		public string? Color { get; set; }
	}
}
