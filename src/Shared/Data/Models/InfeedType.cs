/*
 * Infeed type as a plain string Id and Name, not a BaseDBEntity.
 */
namespace Shared.Data.Models
{
	public class InfeedType
	{
		public string? Id { get; set; }

		public string? Name { get; set; }
	}
}
