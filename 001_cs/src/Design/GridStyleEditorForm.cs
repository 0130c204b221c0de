using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.Design
{
    internal class GridStyleEditorForm : Form
    {
        private readonly CellStyleCollection _styles;
        private readonly ListBox _list;
        private readonly StyleEditorUIControl _editor;
        private CellStyle _current;
        private readonly Dictionary<CellStyle, CellStyle> _pending = new Dictionary<CellStyle, CellStyle>();

        public GridStyleEditorForm(CellStyleCollection styles)
        {
            _styles = styles;
            Text = "Styles";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _list = new ListBox { Dock = DockStyle.Left, Width = 140, IntegralHeight = false };
            foreach (CellStyle style in styles)
            {
                _list.Items.Add(style.Name);
            }
            _editor = new StyleEditorUIControl { Dock = DockStyle.Fill };
            _list.SelectedIndexChanged += (s, e) => Select(_list.SelectedItem as string);
            ClientSize = new Size(_editor.Width + _list.Width, _editor.Height + 40);
            Controls.Add(_editor);
            Controls.Add(_list);
            Controls.Add(DialogButtons.Create(this));
            if (_list.Items.Count > 0)
            {
                _list.SelectedIndex = 0;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult == DialogResult.OK)
            {
                Commit();
            }
        }

        private void Select(string name)
        {
            if (_current != null && _editor.NewStyle != null) _pending[_current] = _editor.NewStyle;
            _current = name == null ? null : _styles[name];
            CellStyle pending;
            _editor.NewStyle = _current != null && _pending.TryGetValue(_current, out pending) ? pending : _current;
        }

        private void Commit()
        {
            if (_current != null && _editor.NewStyle != null)
            {
                _pending[_current] = _editor.NewStyle;
            }
            foreach (KeyValuePair<CellStyle, CellStyle> pair in _pending)
            {
                pair.Key.MergeWith(pair.Value);
            }
        }
    }
}
