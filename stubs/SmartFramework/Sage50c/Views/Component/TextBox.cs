// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Views.Component.TextBox, a text box with a cue banner).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SmartFramework.Sage50c.Views.Component
{
    public class TextBox : System.Windows.Forms.TextBox
    {
        private const int WM_PAINT = 0x000F;
        private string _cue = string.Empty;

        public TextBox()
        {
        }

        public TextBox(IContainer container) : this()
        {
            container?.Add(this);
        }

        public string Cue
        {
            get => _cue;
            set
            {
                _cue = value ?? string.Empty;
                Invalidate();
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && Text.Length == 0 && !Focused && _cue.Length > 0)
            {
                using (Graphics g = CreateGraphics())
                {
                    TextRenderer.DrawText(g, _cue, Font, ClientRectangle, SystemColors.GrayText, BackColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}
