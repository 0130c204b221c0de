using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.Design
{
    internal class FontComboBox : ComboBox
    {
        public FontComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (FontFamily family in FontFamily.Families)
            {
                Items.Add(family.Name);
            }
        }
    }

    internal class FontNameToolStripHost : ToolStripControlHost
    {
        public FontNameToolStripHost()
            : base(new FontComboBox { Width = 150 })
        {
        }

        public FontComboBox FontCombo
        {
            get { return (FontComboBox)Control; }
        }
    }
}
