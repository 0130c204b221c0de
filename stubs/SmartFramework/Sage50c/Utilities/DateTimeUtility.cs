// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Utilities.DateTimeUtility).
using System;

namespace SmartFramework.Sage50c.Utilities
{
    public static class DateTimeUtility
    {
        public static DateTime GetNextWeekDay(DateTime date)
        {
            DateTime day = date;
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
            {
                day = day.AddDays(1);
            }
            return day;
        }
    }
}
