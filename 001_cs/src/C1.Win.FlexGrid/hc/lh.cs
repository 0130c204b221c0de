/*
 * Gives access to the "SA3.LicenseResource" resources in this assembly through a ResourceManager
 * created on first use. An error icon and a logo image are read from it as MemoryStreams, in the
 * culture held by Culture.
 */
using System.Globalization;
using System.IO;
using System.Windows.Forms;

internal class LicenseResources
{
    private static CultureInfo culture;
    private static System.Resources.ResourceManager resourceManager;

    internal static System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (object.ReferenceEquals(resourceManager, null))
            {
                resourceManager = new System.Resources.ResourceManager("SA3.LicenseResource", typeof(LicenseResources).Assembly);
            }
            return resourceManager;
        }
        set
        {
            // A new manager replaces the current one only when none exists yet or its base name
            // differs, ignoring case. Setting one with the same base name keeps the old instance.
            if (resourceManager == null || string.Compare(resourceManager.BaseName, value.BaseName, true) != 0)
            {
                resourceManager = value;
            }
        }
    }

    internal static CultureInfo Culture
    {
        get
        {
            return culture;
        }
        set
        {
            culture = value;
        }
    }
    internal static MemoryStream ErrorIcon
    {
        get
        {
            // A null culture lets ResourceManager use the current UI culture. The result is null
            // when the object is missing or is not a MemoryStream.
            return ResourceManager.GetObject("error", culture) as MemoryStream;
        }
    }

    internal static MemoryStream LogoImage
    {
        get
        {
            return ResourceManager.GetObject("C1_Logomark", culture) as MemoryStream;
        }
    }
}
