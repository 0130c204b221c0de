// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Helpers.ReportParametersData, the values an e-mail template's ::tokens:: take).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace SmartFramework.Sage50c.Helpers
{
    public class ReportParametersData
    {
        public SortedList EmailSearchParams(Dictionary<string, object> values)
        {
            SortedList parameters = new SortedList(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, object> value in values ?? new Dictionary<string, object>())
            {
                parameters[value.Key] = value.Value is DateTime date ? date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
            return parameters;
        }
    }
}
