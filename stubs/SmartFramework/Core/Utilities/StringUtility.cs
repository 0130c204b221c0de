// Stands in for the maker's SmartFramework (SmartFramework.Core.Utilities.StringUtility).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SmartFramework.Core.Utilities
{
    public static class StringUtility
    {
        public static List<string> ExtractContentFromString(string text, string delimiter)
        {
            List<string> found = new List<string>();
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(delimiter))
            {
                return found;
            }
            string marker = Regex.Escape(delimiter);
            foreach (Match match in Regex.Matches(text, marker + "(.*?)" + marker, RegexOptions.Singleline))
            {
                string value = match.Groups[1].Value;
                if (value.Length > 0 && !found.Contains(value))
                {
                    found.Add(value);
                }
            }
            return found;
        }
    }
}
