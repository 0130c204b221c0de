using System.Windows.Forms;
using SmartFramework.Sage50c.Interfaces;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        private ISmartApp _smartApp;

        public ExtensibilityHelper(ISmartApp smartApp)
        {
            SmartApp = smartApp;
        }

        private ISmartApp SmartApp { get => _smartApp; set => _smartApp = value; }

        public static string GetHorizontalAlignment(DataGridViewContentAlignment alignment)
        {
            if ((alignment & (DataGridViewContentAlignment.TopLeft | DataGridViewContentAlignment.MiddleLeft | DataGridViewContentAlignment.BottomLeft)) != 0)
            {
                return @"left";
            }

            if ((alignment & (DataGridViewContentAlignment.TopCenter | DataGridViewContentAlignment.MiddleCenter | DataGridViewContentAlignment.BottomCenter)) != 0)
            {
                return @"center";
            }

            if ((alignment & (DataGridViewContentAlignment.TopRight | DataGridViewContentAlignment.MiddleRight | DataGridViewContentAlignment.BottomRight)) != 0)
            {
                return @"right";
            }

            return string.Empty;
        }
    }
}
