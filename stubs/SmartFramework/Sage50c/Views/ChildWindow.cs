// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Views.ChildWindow, the host window an extender panel is shown in).
using System;
using System.Drawing;
using System.Windows.Forms;
using S50cBL22;
using SmartFramework.Sage50c.Interfaces;
using VBRUN;

namespace SmartFramework.Sage50c.Views
{
    public class ChildWindow : Form, IChildWindow
    {
        private const int TwipsPerPixel = 15;
        private readonly Panel _idPanel = new Panel { Dock = DockStyle.Top, Height = 28 };
        private readonly Label _idCaption = new Label { AutoSize = true, Location = new Point(6, 7) };
        private readonly TextBox _idValue = new TextBox { Location = new Point(80, 4), Width = 120 };
        private readonly Button _searchButton = new Button { Text = "...", Location = new Point(204, 3), Width = 28 };
        private readonly Button _previousButton = new Button { Text = "<", Location = new Point(236, 3), Width = 28 };
        private readonly Button _nextButton = new Button { Text = ">", Location = new Point(268, 3), Width = 28 };
        private readonly Panel _clientArea = new Panel { Dock = DockStyle.Fill };
        private IChildPanel _panel;
        private EditStateType _editState;

        public ChildWindow()
        {
            _idPanel.Controls.AddRange(new Control[] { _idCaption, _idValue, _searchButton, _previousButton, _nextButton });
            Controls.Add(_clientArea);
            Controls.Add(_idPanel);
            StartPosition = FormStartPosition.Manual;
            FormClosing += ChildWindow_FormClosing;
        }

        public string Caption
        {
            get => Text;
            set => Text = value;
        }

        public FormBorderStyleConstants BorderStyle
        {
            get => FormBorderStyle == FormBorderStyle.None ? FormBorderStyleConstants.vbBSNone : FormBorderStyle == FormBorderStyle.FixedSingle ? FormBorderStyleConstants.vbFixedSingle : FormBorderStyleConstants.vbSizable;
            set => FormBorderStyle = value == FormBorderStyleConstants.vbBSNone ? FormBorderStyle.None : value == FormBorderStyleConstants.vbFixedSingle ? FormBorderStyle.FixedSingle : FormBorderStyle.Sizable;
        }

        public new FormWindowStateConstants WindowState
        {
            get => base.WindowState == FormWindowState.Maximized ? FormWindowStateConstants.vbMaximized : base.WindowState == FormWindowState.Minimized ? FormWindowStateConstants.vbMinimized : FormWindowStateConstants.vbNormal;
            set => base.WindowState = value == FormWindowStateConstants.vbMaximized ? FormWindowState.Maximized : value == FormWindowStateConstants.vbMinimized ? FormWindowState.Minimized : FormWindowState.Normal;
        }

        public EditStateType EditState
        {
            get => _editState;
            set
            {
                _editState = value;
                _clientArea.Enabled = value != EditStateType.vbNoEdit;
            }
        }

        public string IDFieldCaption
        {
            get => _idCaption.Text;
            set => _idCaption.Text = value;
        }

        public string IDFieldValue
        {
            get => _idValue.Text;
            set => _idValue.Text = value;
        }

        public bool IDFieldVisible
        {
            get => _idCaption.Visible;
            set
            {
                _idCaption.Visible = value;
                _idValue.Visible = value;
                UpdateIdPanel();
            }
        }

        public bool SearchButtonVisible
        {
            get => _searchButton.Visible;
            set
            {
                _searchButton.Visible = value;
                UpdateIdPanel();
            }
        }

        public bool NavigationButtonsVisible
        {
            get => _previousButton.Visible;
            set
            {
                _previousButton.Visible = value;
                _nextButton.Visible = value;
                UpdateIdPanel();
            }
        }

        public void Init(IChildPanel panel)
        {
            _panel = panel;
            _clientArea.Controls.Clear();
            if (panel is Control sized)
            {
                ClientSize = new Size(sized.ClientSize.Width, sized.ClientSize.Height + (_idPanel.Visible ? _idPanel.Height : 0));
            }
            if (panel is Form form)
            {
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
                form.Dock = DockStyle.Fill;
                _clientArea.Controls.Add(form);
                form.Show();
            }
            else if (panel is Control control)
            {
                control.Dock = DockStyle.Fill;
                _clientArea.Controls.Add(control);
            }
            if (string.IsNullOrEmpty(Caption))
            {
                Caption = panel?.Title;
            }
        }

        public void SetClientArea(int width, int height)
        {
            ClientSize = new Size(width / TwipsPerPixel, height / TwipsPerPixel + (_idPanel.Visible ? _idPanel.Height : 0));
            _panel?.SetSize(width, height);
        }

        public void CenterOnScreen()
        {
            Rectangle area = Screen.FromControl(this).WorkingArea;
            Location = new Point(area.Left + Math.Max(0, (area.Width - Width) / 2), area.Top + Math.Max(0, (area.Height - Height) / 2));
        }

        public IChildWindow GetNewInstance()
        {
            return new ChildWindow();
        }

        private void UpdateIdPanel()
        {
            _idPanel.Visible = _idCaption.Visible || _searchButton.Visible || _previousButton.Visible;
        }

        private void ChildWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_panel != null && e.CloseReason == CloseReason.UserClosing && !_panel.BeforeCancel())
            {
                e.Cancel = true;
            }
        }
    }
}
