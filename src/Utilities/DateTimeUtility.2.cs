using System;
using System.Globalization;

namespace Adviser.NetStd.Library.Utilities
{
    public static class DateTimeUtility
    {
        /// <summary>
        /// Convert Unixtime to DateTime
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime FromUnixTime(long unixTime)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// Convert DateTime to UnixTime
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static long ToUnixTime(DateTime date)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return Convert.ToInt64((date - epoch).TotalSeconds);
        }

        public static DateTime GetPreviousMonday(DateTime date)
        {
            return GetPreviousDayOfWeek(date, DayOfWeek.Monday);
        }

        public static DateTime GetPreviousDayOfWeek(DateTime date, DayOfWeek dayOfWeek)
        {
            var result = date;
            while (result.DayOfWeek != dayOfWeek)
                result = result.AddDays(-1);
            return result;
        }

        public static DateTime GetNextDayOfWeek(DateTime date, DayOfWeek dayOfWeek)
        {
            var result = date;
            while (result.DayOfWeek != dayOfWeek)
                result = result.AddDays(1);
            return result;
        }

        public static DateTime FirstDayOfMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        public static DateTime LastDayOfMonth(DateTime date)
        {
            var result = FirstDayOfMonth(date);
            result = result.AddMonths(1);
            return result.AddDays(-1);
        }

        public static string GetFriendlyDayOfWeekName(CultureInfo cultureInfo, DayOfWeek dayOfWeek)
        {
            return cultureInfo.DateTimeFormat.GetDayName(dayOfWeek);
        }

        public static string GetFriendlyDayOfWeekName(DayOfWeek dayOfWeek)
        {
            var defaultCulture = new CultureInfo("fr-FR");
            return GetFriendlyDayOfWeekName(defaultCulture, dayOfWeek);
        }
    }
}
