// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Utilities.LicenseUtility).
using System.Text;

namespace SmartFramework.Sage50c.Utilities
{
    public static class LicenseUtility
    {
        public static int GetAppID(string appName)
        {
            int hash = 17;
            foreach (byte b in Encoding.UTF8.GetBytes((appName ?? string.Empty).ToUpperInvariant()))
            {
                hash = unchecked(hash * 31 + b);
            }
            return 1000 + (hash & 0x7FFFFFFF) % 9000;
        }
    }
}
