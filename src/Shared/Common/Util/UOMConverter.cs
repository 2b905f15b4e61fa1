/*
 * Converts a quantity between units as quantity / sourceFactor * targetFactor, so 24 with factors
 * 12 and 1 gives 2; one overload also rounds the result.
 */
namespace Shared.Common.Util
{
	public static class UOMConverter
	{
		public static double Convert(double quantity, double sourceFactor, double targetFactor, int decimals = 2)
		{
			return Math.Round(Convert(quantity, sourceFactor, targetFactor), decimals);
   
		}
        public static double Convert(double quantity, double sourceFactor, double targetFactor)
        {
            return quantity / sourceFactor * targetFactor;
        }
    }
}
