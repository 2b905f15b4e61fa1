/*
 * Vehicle record holding a model and a license plate.
 */
namespace Shared.Data.Entities
{
	public class Vehicle : BaseDBEntity
	{
		public string? Model { get; set; }

		public string? LicensePlate { get; set; }
	}
}
