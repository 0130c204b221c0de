using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace C1.Win.Localization
{
    internal static class StringsManager
    {
        public static string GetString(MethodBase method, string defaultValue, CultureInfo culture = null)
        {
            string name = method.Name.StartsWith("get_", StringComparison.Ordinal) ? method.Name.Substring(4) : method.Name;
            Type type = method.DeclaringType;
            while (type.DeclaringType != null)
            {
                name = type.Name + "." + name;
                type = type.DeclaringType;
            }
            return GetString(type, name, defaultValue, culture);
        }

        public static string GetString(Type stringsType, string key, string defaultValue, CultureInfo culture = null)
        {
            ResourceManager resources = GetResourceManager(stringsType);
            if (resources == null)
            {
                return defaultValue;
            }
            try
            {
                return resources.GetString(key, culture ?? CultureInfo.CurrentUICulture) ?? defaultValue;
            }
            catch (MissingManifestResourceException)
            {
                return defaultValue;
            }
        }

        public static void LocalizeControl(Type stringsType, Control control, Type ownerType, CultureInfo culture = null)
        {
            LocalizeObject(stringsType, control, ownerType, culture);
            foreach (Control child in control.Controls)
            {
                LocalizeControl(stringsType, child, ownerType, culture);
            }
        }

        public static void LocalizeElement(Type stringsType, object element, Type ownerType, CultureInfo culture = null)
        {
            LocalizeObject(stringsType, element, ownerType, culture);
            if (element.GetType().GetProperty("Children")?.GetValue(element) is System.Collections.IEnumerable children)
            {
                foreach (object child in children)
                {
                    LocalizeElement(stringsType, child, ownerType, culture);
                }
            }
        }

        private static void LocalizeObject(Type stringsType, object target, Type ownerType, CultureInfo culture)
        {
            PropertyInfo name = target.GetType().GetProperty("Name");
            PropertyInfo text = target.GetType().GetProperty("Text");
            string targetName = name?.GetValue(target) as string;
            if (text == null || !text.CanWrite || string.IsNullOrEmpty(targetName))
            {
                return;
            }
            string value = GetString(stringsType, "Forms." + ownerType.Name + "." + targetName + ".Text", null, culture);
            if (value != null)
            {
                text.SetValue(target, value);
            }
        }

        private static ResourceManager GetResourceManager(Type stringsType)
        {
            PropertyInfo property = stringsType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return property?.GetValue(null) as ResourceManager;
        }
    }
}
