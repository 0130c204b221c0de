using System.Drawing;
using System.Windows.Forms;

namespace C1.Design
{
    internal class C1InputMaskPickerForm : Form
    {
        private static readonly string[] Masks = { "", "00000", "99999", "(999) 000-0000", "000-00-0000", "00/00/0000", "90:00", "LLLL", "AAAA" };

        private readonly ListBox _list;
        private readonly TextBox _mask;
        private readonly MaskedTextBox _preview;

        public C1InputMaskPickerForm()
        {
            Text = "Input Mask";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 260);
            _list = new ListBox { Location = new Point(8, 8), Size = new Size(140, 210) };
            foreach (string mask in Masks)
            {
                _list.Items.Add(mask.Length == 0 ? "(none)" : mask);
            }
            _mask = new TextBox { Location = new Point(156, 8), Size = new Size(156, 20) };
            _preview = new MaskedTextBox { Location = new Point(156, 36), Size = new Size(156, 20) };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 226), Size = new Size(75, 26) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 226), Size = new Size(75, 26) };
            _list.SelectedIndexChanged += (s, e) => _mask.Text = Masks[System.Math.Max(0, _list.SelectedIndex)];
            _mask.TextChanged += (s, e) => _preview.Mask = _mask.Text;
            Controls.AddRange(new Control[] { _list, _mask, _preview, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool UpdateWithLiteralsPromptVisible { get; set; } = true;

        public string EditMask
        {
            get { return _mask.Text; }
            set { _mask.Text = value ?? string.Empty; }
        }
    }
}
