using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace TelbeLio.Helpers
{
    public static class EnumHelper
    {
        public static string GetDescription(this Enum value)
        {
            var attribute = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => Equals(f.GetValue(null), value))
                .SelectMany(f => f.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>())
                .FirstOrDefault();
            return attribute?.Description ?? value.ToString();
        }
    }
}
