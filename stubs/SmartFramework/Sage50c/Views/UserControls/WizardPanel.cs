// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Views.UserControls.WizardPanel, one step of a wizard).
using System.Windows.Forms;

namespace SmartFramework.Sage50c.Views.UserControls
{
    public class WizardPanel : UserControl
    {
        public string HeaderText { get; set; }

        public int Order { get; set; }

        public string Id { get; set; }

        public virtual void LoadPanel()
        {
            Visible = true;
            BringToFront();
        }

        public virtual bool PanelValid()
        {
            return ValidateChildren();
        }
    }
}
