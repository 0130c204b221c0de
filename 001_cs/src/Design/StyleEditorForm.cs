using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.Design
{
    internal class StyleEditorForm : Form
    {
        private readonly StyleEditorUIControl _editor;

        public StyleEditorForm(CellStyle style)
        {
            Text = style?.Name;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _editor = new StyleEditorUIControl { Dock = DockStyle.Fill };
            _editor.NewStyle = style;
            ClientSize = new Size(_editor.Width, _editor.Height + 40);
            Controls.Add(_editor);
            Controls.Add(DialogButtons.Create(this));
        }

        public CellStyle Style
        {
            get { return _editor.NewStyle; }
        }
    }
}
