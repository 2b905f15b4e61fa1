using System;

namespace Shared.Util
{
	public static class DateTimeUtil
	{
		


		public static DateTime EndOfDay(DateTime dateTime)
		{
			// Rebuilding from year, month and day drops the time of day and leaves Kind as
			// Unspecified.
			var dayStart = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
			// Soma 1 dia e subtrai 1 tick para chegar exatamente a 23:59:59.9999999
			return dayStart.AddDays(1).AddTicks(-1);
		}
	}
}
