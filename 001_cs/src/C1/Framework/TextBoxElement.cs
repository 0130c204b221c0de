using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class TextBoxElement : ControlHostElement
    {
        public class TextBoxWithTabHandling : TextBox
        {
            public TextBoxWithTabHandling()
            {
                BorderStyle = BorderStyle.None;
            }

            protected override bool IsInputKey(Keys keyData)
            {
                if ((keyData & Keys.KeyCode) == Keys.Tab)
                {
                    return false;
                }
                return base.IsInputKey(keyData);
            }
        }

        private TextBox _textBox;

        public TextBoxElement()
        {
            Focusable = true;
            Control = TextBox;
        }

        public TextBox TextBox
        {
            get
            {
                if (_textBox == null)
                {
                    _textBox = CreateTextBoxControl();
                    _textBox.TextChanged += (s, e) => OnTextChanged(e);
                    _textBox.GotFocus += (s, e) => OnTextBoxGotFocus();
                    _textBox.KeyDown += (s, e) => OnKeyDown(e);
                    _textBox.KeyPress += (s, e) => OnKeyPress(e);
                    _textBox.MouseDown += (s, e) => OnMouseDown(e);
                    _textBox.MouseUp += (s, e) => OnMouseUp(e);
                    _textBox.MouseWheel += (s, e) => OnMouseWheel(e);
                }
                return _textBox;
            }
        }

        public string Text
        {
            get { return TextBox.Text; }
            set { TextBox.Text = value; }
        }

        protected virtual TextBox CreateTextBoxControl()
        {
            return new TextBoxWithTabHandling();
        }

        public virtual void OnTextChanged(EventArgs e)
        {
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            Font font = style.Font ?? TextBox.Font;
            if (TextBox.Font != font)
            {
                TextBox.Font = font;
            }
            Size text = TextRenderer.MeasureText(graphics, string.IsNullOrEmpty(Text) ? "W" : Text, font);
            return new Size(text.Width, Math.Max(text.Height, font.Height));
        }

        public override void Render(Graphics graphics)
        {
            Style style = RenderStyle;
            if (style.ForeColor.A != 0 && TextBox.ForeColor != style.ForeColor)
            {
                TextBox.ForeColor = style.ForeColor;
            }
            if (style.BackColor.A == 255 && TextBox.BackColor != style.BackColor)
            {
                TextBox.BackColor = style.BackColor;
            }
            base.Render(graphics);
        }

        private void OnTextBoxGotFocus()
        {
            IElementHost host = Host;
            if (host != null && host.FocusedElement != this)
            {
                host.FocusElement(this);
            }
        }
    }
}
