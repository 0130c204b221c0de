// Stands in for the Sage 50c company settings window: shows the extender's settings panels and saves them through the events
using System.Linq;
using System.Windows.Forms;
using S50cBL22;
using S50cSys22;

namespace SageHost
{
    public class SettingsWindow : Form
    {
        private readonly ExtenderEvents _events;
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private System.Collections.Generic.List<IChildPanel> _panels;

        public SettingsWindow(ExtenderEvents events)
        {
            _events = events;
            Text = "Parâmetros";
            Width = 900;
            Height = 650;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancelar" };
            var ok = new Button { Text = "OK" };
            ok.Click += (sender, e) => Confirm();
            cancel.Click += (sender, e) =>
            {
                if (_panels.All(p => p.BeforeCancel()))
                {
                    Close();
                }
            };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(_tabs);
            Controls.Add(buttons);
            Load += (sender, e) =>
            {
                _panels = ChildPanels.From(_events.RaiseInitialize(new ExtendedPropertyList { ["Entity"] = "systeminfo" }));
                ChildPanels.AddTabs(_tabs, _panels);
                if (_panels.Count == 0)
                {
                    _tabs.TabPages.Add(new TabPage("Geral") { Controls = { new Label { Text = "Nenhuma extensão acrescentou parâmetros.", AutoSize = true } } });
                }
            };
        }

        private void Confirm()
        {
            var data = new ExtendedPropertyList { ["Entity"] = "systeminfo" };
            if (!HostWindow.Accepted(this, _events.RaiseValidating(data)) || !_panels.All(p => p.BeforeOk()))
            {
                return;
            }
            if (HostWindow.Accepted(this, _events.RaiseSave(data)))
            {
                Close();
            }
        }
    }
}
