using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Framework
{
    public class TextElement : Element
    {
        private string _text;
        private HotkeyPrefix _hotkeyPrefix;

        public TextElement()
        {
        }

        public TextElement(string text)
        {
            _text = text;
        }

        public TextElement(Style style)
            : base(style)
        {
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    SetDirty();
                }
            }
        }

        public HotkeyPrefix HotkeyPrefix
        {
            get { return _hotkeyPrefix; }
            set
            {
                _hotkeyPrefix = value;
                Invalidate();
            }
        }

        protected TextFormatFlags GetFormatFlags(Style style)
        {
            TextFormatFlags flags = TextFormatFlags.NoPadding;
            flags |= style.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
            flags |= _hotkeyPrefix == HotkeyPrefix.None ? TextFormatFlags.NoPrefix : _hotkeyPrefix == HotkeyPrefix.Hide ? TextFormatFlags.HidePrefix : TextFormatFlags.Default;
            if (RightToLeft)
            {
                flags |= TextFormatFlags.RightToLeft;
            }
            switch (style.HorizontalAlignment)
            {
                case Alignment.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case Alignment.Far:
                    flags |= TextFormatFlags.Right;
                    break;
            }
            switch (style.VerticalAlignment)
            {
                case Alignment.Center:
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case Alignment.Far:
                    flags |= TextFormatFlags.Bottom;
                    break;
            }
            return flags;
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            string text = string.IsNullOrEmpty(_text) ? " " : _text;
            Size proposed = AutoWidth || Width == 0 ? new Size(int.MaxValue, int.MaxValue) : new Size(style.DeflateWidth(Width), int.MaxValue);
            Size size = TextRenderer.MeasureText(graphics, text, style.Font, proposed, GetFormatFlags(style));
            if (string.IsNullOrEmpty(_text))
            {
                size.Width = 0;
            }
            return size;
        }

        protected override void OnPaint(Graphics graphics, Rectangle contentBounds, Style style)
        {
            if (string.IsNullOrEmpty(_text))
            {
                return;
            }
            Color color = IsEnabled ? style.ForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(graphics, _text, style.Font, contentBounds, color, GetFormatFlags(style));
        }
    }
}
