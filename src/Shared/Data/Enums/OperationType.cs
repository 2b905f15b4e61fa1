/*
 * Enum of six operation kinds; Sale is 0, so it is the default value.
 */
namespace Shared.Data.Enums
{
	public enum OperationType
	{
		Sale,
		Purchase,
		Correction,
		Transfer,
		Displacement,
		Return,
	}
}
