using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Design
{
    internal class C1FormatStringPickerForm : Form
    {
        private static readonly string[] Formats = { "", "N0", "N2", "C", "P", "E", "d", "D", "t", "T", "g", "G", "yyyy-MM-dd", "dd/MM/yyyy", "HH:mm" };

        private readonly ListBox _list;
        private readonly TextBox _format;
        private readonly Label _sample;

        public C1FormatStringPickerForm()
        {
            Text = "Format String";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 260);
            _list = new ListBox { Location = new Point(8, 8), Size = new Size(140, 210) };
            foreach (string format in Formats)
            {
                _list.Items.Add(format.Length == 0 ? "(none)" : format);
            }
            _format = new TextBox { Location = new Point(156, 8), Size = new Size(156, 20) };
            _sample = new Label { Location = new Point(156, 36), Size = new Size(156, 60) };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 226), Size = new Size(75, 26) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 226), Size = new Size(75, 26) };
            _list.SelectedIndexChanged += (s, e) => _format.Text = Formats[Math.Max(0, _list.SelectedIndex)];
            _format.TextChanged += (s, e) => UpdateSample();
            Controls.AddRange(new Control[] { _list, _format, _sample, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string FormatString
        {
            get { return _format.Text; }
            set { _format.Text = value ?? string.Empty; }
        }

        private void UpdateSample()
        {
            string format = _format.Text;
            try
            {
                _sample.Text = string.Format(CultureInfo.CurrentCulture, "{0}\r\n{1}", 1234.5678.ToString(format, CultureInfo.CurrentCulture), DateTime.Now.ToString(format, CultureInfo.CurrentCulture));
            }
            catch (FormatException)
            {
                _sample.Text = string.Empty;
            }
        }
    }
}
