using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Util
{
    internal static class DpiHelper
    {
        public const int LogicalDpi = 96;

        public static int LogicalToDeviceUnits(int value, int deviceDpi)
        {
            return (int)Math.Round(value * (double)deviceDpi / LogicalDpi);
        }

        public static Size GetBorderSize(int deviceDpi)
        {
            Size border = SystemInformation.BorderSize;
            return new Size(Math.Max(1, LogicalToDeviceUnits(border.Width, deviceDpi)), Math.Max(1, LogicalToDeviceUnits(border.Height, deviceDpi)));
        }
    }
}
