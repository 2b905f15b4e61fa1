/*
 * Handling unit type with code, name, active flag and a fixed Pallet string constant.
 */
namespace Shared.Data.Entities
{
	public class HandlingUnitType : BaseDBEntity
	{
		public const string Pallet = "pallet";

		public string? Code { get; set; }

		public string? Name { get; set; }

		public bool Active { get; set; }
	}
}
