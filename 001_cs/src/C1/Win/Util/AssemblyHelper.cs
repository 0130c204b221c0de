using System.Reflection;
using System.Runtime.Versioning;

namespace C1.Win.Util
{
    internal static class AssemblyHelper
    {
        public static string GetTargetDotNetVersion(Assembly assembly)
        {
            TargetFrameworkAttribute attribute = assembly.GetCustomAttribute<TargetFrameworkAttribute>();
            if (attribute == null)
            {
                return "4.6.2";
            }
            string name = attribute.FrameworkName;
            int index = name.IndexOf("Version=v");
            return index < 0 ? "4.6.2" : name.Substring(index + "Version=v".Length);
        }
    }
}
