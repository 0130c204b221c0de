using System.Configuration;

namespace TelbeLio.Helpers
{
    public static class AppsSettingHelper
    {
        public static string GetParameterValue(string name, bool required, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[name];
            if (string.IsNullOrEmpty(value))
            {
                if (required)
                {
                    throw new ConfigurationErrorsException("Missing setting " + name);
                }
                return defaultValue;
            }
            return value;
        }
    }
}
