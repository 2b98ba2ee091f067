using System;
using System.Globalization;

namespace Adviser.NetStd.Library.Utilities
{
    public static class DateTimeUtility
    {
        /// <summary>
        /// Return a DateTime model from a number of seconds since January 1, 1970 (i.e. unixTime)
        /// </summary>
        /// <param name="unixTime">A number of seconds since January 1, 1970</param>
        /// <returns></returns>
        public static DateTime FromUnixTime(long unixTime)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// Return a number of seconds since January 1, 1970 (i.e. Unix time) from a DateTime model
        /// </summary>
        /// <param name="date">A DateTime</param>
        /// <returns></returns>
        public static long ToUnixTime(DateTime date)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return Convert.ToInt64(((date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date) - epoch).TotalSeconds);
        }

        /// <summary>
        /// Return previous monday from the current day (same day if the current day
        /// is monday)
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DateTime GetPreviousMonday(DateTime date)
        {
            return GetPreviousDayOfWeek(date, DayOfWeek.Monday);
        }

        /// <summary>
        /// Return previous dayOfWeek from the current day (same day if the current day
        /// is a dayOfWeek)
        /// </summary>
        /// <param name="date"></param>
        /// <param name="dayOfWeek"></param>
        /// <returns></returns>
        public static DateTime GetPreviousDayOfWeek(DateTime date, DayOfWeek dayOfWeek)
        {
            var tmpDate = date;

            while (tmpDate.DayOfWeek != dayOfWeek)
            {
                tmpDate = tmpDate.AddDays(-1);
            }

            return tmpDate;
        }

        /// <summary>
        /// Return next dayOfWeek from the current day (same day if the current day
        /// is a dayOfWeek)
        /// </summary>
        /// <param name="date"></param>
        /// <param name="dayOfWeek"></param>
        /// <returns></returns>
        public static DateTime GetNextDayOfWeek(DateTime date, DayOfWeek dayOfWeek)
        {
            var tmpDate = date;

            while (tmpDate.DayOfWeek != dayOfWeek)
            {
                tmpDate = tmpDate.AddDays(1);
            }

            return tmpDate;
        }

        /// <summary>
        /// Return first day of the month
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DateTime FirstDayOfMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        /// <summary>
        /// Return last day of the month
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DateTime LastDayOfMonth(DateTime date)
        {
            var firstDayOfTheMonth = FirstDayOfMonth(date);
            return firstDayOfTheMonth.AddMonths(1).AddDays(-1);
        }
        
        /// <summary>
        /// Return friendly day of week depending on Culture Info
        /// </summary>
        /// <returns></returns>
        public static string GetFriendlyDayOfWeekName(CultureInfo cultureInfo, DayOfWeek dayOfWeek)
        {
            return cultureInfo.DateTimeFormat.GetDayName(dayOfWeek);
        }

        /// <summary>
        /// Return friendly day of week
        /// </summary>
        /// <returns></returns>
        public static string GetFriendlyDayOfWeekName(DayOfWeek dayOfWeek)
        {
            return GetFriendlyDayOfWeekName(new CultureInfo("fr-FR"), dayOfWeek);
        }
    }
}
