// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Extensions for the host's event results).
using S50cBL22;

namespace SmartFramework.Sage50c.Extensions
{
    public static class ExtendedEventResultExtensions
    {
        public static void SetPropertyIgnoreCase(this ExtendedEventResult result, string name, object value)
        {
            if (result != null)
            {
                result[name] = value;
            }
        }
    }
}
