// Stands in for the maker's SmartFramework (SmartFramework.Core.Extensions conversions of database values).
using System;
using System.Globalization;

namespace SmartFramework.Core.Extensions
{
    public static class ObjectExtensions
    {
        public static int? SmartToIntNull(this object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            return int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out int result) ? result : (int?)null;
        }
    }
}
