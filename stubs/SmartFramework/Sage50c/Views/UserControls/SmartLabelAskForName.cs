// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Views.UserControls.SmartLabelAskForName, asks the name and kind of a new layout).
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Views.UserControls
{
    public class SmartLabelAskForName : Form
    {
        private readonly TextBox _name = new TextBox { Location = new Point(12, 30), Width = 300 };
        private readonly System.Windows.Forms.ComboBox _type = new System.Windows.Forms.ComboBox { Location = new Point(12, 80), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };

        public SmartLabelAskForName(ISmartApp smartApp, string name, string type, bool typeLocked)
        {
            Text = smartApp?._appName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(326, 160);
            _name.Text = name;
            _type.Items.AddRange(new object[] { "ll/project/lst", "ll/project/lbl", "ll/project/crd" });
            _type.SelectedItem = string.IsNullOrEmpty(type) ? "ll/project/lst" : type;
            _type.Enabled = !typeLocked;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 122) };
            Button cancel = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(237, 122) };
            Controls.AddRange(new Control[] { new Label { Text = "Nome", Location = new Point(12, 10), AutoSize = true }, _name, new Label { Text = "Tipo", Location = new Point(12, 60), AutoSize = true }, _type, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string NameToUse { get; private set; }

        public string TypeToUse { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            bool accepted = DialogResult == DialogResult.OK && !string.IsNullOrWhiteSpace(_name.Text);
            NameToUse = accepted ? _name.Text.Trim() : null;
            TypeToUse = accepted ? _type.SelectedItem as string : null;
        }
    }
}
