// The app's modified XCalendar.Core: date arithmetic of the calendar pages.
namespace XCalendar.Core.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The date of the given weekday on or before date (time of day dropped), e.g. Wednesday
        /// 10.12.2025 with Monday gives 08.12.2025.
        /// </summary>
        public static DateTime FirstDayOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int daysBack = ((int)date.DayOfWeek - (int)startOfWeek + 7) % 7;
            return date.Date.AddDays(-daysBack);
        }
    }
}
