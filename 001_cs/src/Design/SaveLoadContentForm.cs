using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.Design
{
    internal class SaveLoadContentForm : Form
    {
        private readonly bool _save;
        private readonly TextBox _path;
        private readonly CheckedListBox _options;

        public SaveLoadContentForm(bool save)
        {
            _save = save;
            Text = save ? "Save Layout" : "Load Layout";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 260);
            _path = new TextBox { Location = new Point(8, 8), Width = 260 };
            Button browse = new Button { Text = "...", Location = new Point(274, 7), Width = 78 };
            browse.Click += (s, e) => Browse();
            _options = new CheckedListBox { Location = new Point(8, 36), Size = new Size(344, 180), CheckOnClick = true };
            foreach (XmlOptions option in Enum.GetValues(typeof(XmlOptions)))
            {
                if (option != XmlOptions.None && option != XmlOptions.All)
                {
                    _options.Items.Add(option, true);
                }
            }
            Controls.Add(_path);
            Controls.Add(browse);
            Controls.Add(_options);
            Controls.Add(DialogButtons.Create(this));
        }

        public string FilePath
        {
            get { return _path.Text; }
        }

        public XmlOptions Options
        {
            get
            {
                XmlOptions options = XmlOptions.None;
                foreach (XmlOptions option in _options.CheckedItems)
                {
                    options |= option;
                }
                return options;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult == DialogResult.OK && (FilePath.Length == 0 || (!_save && !File.Exists(FilePath))))
            {
                e.Cancel = true;
            }
        }

        private void Browse()
        {
            using (FileDialog dialog = _save ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
            {
                dialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                dialog.FileName = _path.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _path.Text = dialog.FileName;
                }
            }
        }
    }
}
