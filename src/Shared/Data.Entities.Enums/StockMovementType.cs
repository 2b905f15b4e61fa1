/*
 * Kinds of stock movement; IN is value zero and so the default.
 */
namespace Data.Entities.Enums
{
	public enum StockMovementType
	{
		IN,
		DAMAGED,
		Consumption,
		Purchase,
		Correction
	}
}
