using App.Documents;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace TelbeLio.Sage50c.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager(StringResources.ReadString(2587), typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static Bitmap AccountMeeting
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2662), resourceCulture);
        }

        public static Bitmap DirectDebitLogo
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2691), resourceCulture);
        }

        public static Bitmap debito_direto
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2696), resourceCulture);
        }

        public static Bitmap DirectDebits
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2723), resourceCulture);
        }

        public static string emailDDPayment
        {
            get => ResourceManager.GetString(StringResources.ReadString(2748), resourceCulture);
        }

        public static string emailMBPayment
        {
            get => ResourceManager.GetString(StringResources.ReadString(2777), resourceCulture);
        }

        public static string emailPBLPayment
        {
            get => ResourceManager.GetString(StringResources.ReadString(2806), resourceCulture);
        }

        public static Bitmap FileFolder
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2837), resourceCulture);
        }

        public static Bitmap icon_magnifying_glass
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2858), resourceCulture);
        }

        public static Bitmap MultibancoLogo
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2901), resourceCulture);
        }

        public static Bitmap MultibancoLogoAlternate
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2906), resourceCulture);
        }

        public static Bitmap multibanco
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2915), resourceCulture);
        }

        public static string pain_008_001_02
        {
            get => ResourceManager.GetString(StringResources.ReadString(2936), resourceCulture);
        }

        public static Icon sage_16x16
        {
            get => (Icon)ResourceManager.GetObject(StringResources.ReadString(2967), resourceCulture);
        }

        public static Bitmap SepaLogo
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2988), resourceCulture);
        }

        public static Bitmap SepaLogoAlternate
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(2997), resourceCulture);
        }

        public static Bitmap JaldaZo
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(3010), resourceCulture);
        }

        public static Bitmap tools
        {
            get => (Bitmap)ResourceManager.GetObject(StringResources.ReadString(3031), resourceCulture);
        }
    }
}
