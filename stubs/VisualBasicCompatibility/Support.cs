// Stands in for Microsoft.VisualBasic.Compatibility.VB6.Support (.NET Framework GAC assembly): VB6 twips to screen pixels.
using System.Drawing;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
    public static class Support
    {
        private const double TwipsPerInch = 1440d;

        public static double TwipsToPixelsX(double x)
        {
            using (var graphics = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                return x * graphics.DpiX / TwipsPerInch;
            }
        }

        public static double TwipsToPixelsY(double y)
        {
            using (var graphics = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                return y * graphics.DpiY / TwipsPerInch;
            }
        }
    }
}
