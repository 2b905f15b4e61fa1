/*
 * Sets a document time: the current time for today, the end of the day for past dates, and
 * midnight for future dates.
 */
namespace Shared.Util
{
	public static class DocumentUtil
	{
		public static DateTime AdjustTime(DateTime dateTime)
		{
			
			if (dateTime.Date == DateTime.Today)
				return DateTime.Now;
			else if (dateTime.Date < DateTime.Today)
				return DateTimeUtil.EndOfDay(dateTime);
			else
				return dateTime.Date;
		}
	}
}
