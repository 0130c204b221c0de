// Stands in for the maker's SmartFramework (SmartFramework.Core.Helpers.TimeHelper).
using System;

namespace SmartFramework.Core.Helpers
{
    public static class TimeHelper
    {
        public static DateTime GetNextWorkingDate(DateTime date)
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
