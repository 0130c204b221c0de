// Stands in for PresentationControls.CheckBoxProperties (CodeProject CheckBoxComboBox): the look of the drop-down's check boxes.
using System.Drawing;

namespace PresentationControls
{
    public class CheckBoxProperties
    {
        public Color ForeColor { get; set; } = SystemColors.ControlText;
    }
}
