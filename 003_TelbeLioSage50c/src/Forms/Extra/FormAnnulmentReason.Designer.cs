using System;
using System.Windows.Forms;
namespace TelbeLio.Sage50c.Forms.Extra
{
    public partial class FormAnnulmentReason : Form
    {
        private bool _success;
        public FormAnnulmentReason()
        {
            InitializeComponent();
        }
        public bool Success
        {
            get => _success;
            set => _success = value;
        }
        public string Reason => textBoxReason.Text;
        private void ButtonCancel_Click(object sender, EventArgs e)
           => Close();
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            Success = true;
            ButtonCancel_Click(sender, e);
        }
        private void TextBoxReason_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (!string.IsNullOrEmpty(textBoxReason.Text.Trim()))
                {
                    ButtonOk_Click(sender, e);
                }
            }
        }
    }
}
