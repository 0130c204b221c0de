// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Views.WizardView, the wizard window that steps through its panels).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SmartFramework.Sage50c.Views.UserControls;

namespace SmartFramework.Sage50c.Views
{
    public class WizardView : Form
    {
        protected Panel HeaderPanel;
        protected Label labelTitle;
        protected Label labelTitleSub;
        protected Panel panelMain;
        protected Panel panelBottom;
        protected Button buttonNext;
        protected Button buttonPrevious;
        protected Button buttonQuit;
        private List<WizardPanel> _panels = new List<WizardPanel>();
        private int _current = -1;
        private bool _finished;

        public WizardView()
        {
            HeaderPanel = new Panel { Dock = DockStyle.Top, Height = 69, BackColor = Color.White };
            labelTitle = new Label { AutoSize = true, Location = new Point(12, 12), Font = new Font(Font.FontFamily, 10F, FontStyle.Bold) };
            labelTitleSub = new Label { AutoSize = true, Location = new Point(12, 38) };
            HeaderPanel.Controls.Add(labelTitle);
            HeaderPanel.Controls.Add(labelTitleSub);
            panelMain = new Panel { Dock = DockStyle.Fill };
            panelBottom = new Panel { Dock = DockStyle.Bottom, Height = 56 };
            buttonQuit = new Button { Text = "Sair", Size = new Size(120, 28), FlatStyle = FlatStyle.Flat };
            buttonPrevious = new Button { Text = "< Anterior", Size = new Size(120, 28), FlatStyle = FlatStyle.Flat };
            buttonNext = new Button { Text = "Seguinte >", Size = new Size(120, 28), FlatStyle = FlatStyle.Flat };
            panelBottom.Controls.AddRange(new Control[] { buttonQuit, buttonPrevious, buttonNext });
            Controls.Add(panelMain);
            Controls.Add(panelBottom);
            Controls.Add(HeaderPanel);
            buttonNext.Click += ButtonNext_Click;
            buttonPrevious.Click += ButtonPrevious_Click;
            buttonQuit.Click += ButtonQuit_Click;
            StartPosition = FormStartPosition.CenterScreen;
        }

        public event EventHandler<WizardPanel> OnMoveBeforeSwitch;

        public WizardPanel CurrentPanel => _current >= 0 && _current < _panels.Count ? _panels[_current] : null;

        public void WizardLoad()
        {
            _panels = panelMain.Controls.OfType<WizardPanel>().OrderBy(p => p.Order).ToList();
            foreach (WizardPanel panel in _panels)
            {
                panel.Dock = DockStyle.Fill;
                panel.Visible = false;
            }
            _finished = false;
            buttonNext.Enabled = true;
            buttonQuit.Enabled = true;
            ShowPanel(0);
        }

        public void WizardFinish()
        {
            _finished = true;
            buttonNext.Enabled = false;
            buttonPrevious.Enabled = false;
            buttonQuit.Enabled = true;
        }

        private void ShowPanel(int index)
        {
            if (index < 0 || index >= _panels.Count)
            {
                return;
            }
            if (CurrentPanel != null)
            {
                CurrentPanel.Visible = false;
            }
            _current = index;
            labelTitleSub.Text = CurrentPanel.HeaderText;
            CurrentPanel.LoadPanel();
            buttonPrevious.Enabled = !_finished && _current > 0;
            buttonNext.Enabled = !_finished && _current < _panels.Count - 1;
        }

        private void ButtonNext_Click(object sender, EventArgs e)
        {
            if (CurrentPanel == null || !CurrentPanel.PanelValid() || _current >= _panels.Count - 1)
            {
                return;
            }
            OnMoveBeforeSwitch?.Invoke(this, _panels[_current + 1]);
            ShowPanel(_current + 1);
        }

        private void ButtonPrevious_Click(object sender, EventArgs e)
        {
            if (_current > 0)
            {
                ShowPanel(_current - 1);
            }
        }

        private void ButtonQuit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
