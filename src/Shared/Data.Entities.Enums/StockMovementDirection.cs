/*
 * Direction of a stock movement, in or out; IN is the default value.
 */
namespace Data.Entities.Enums
{
	public enum StockMovementDirection
	{
		IN,
		OUT
	}
}
