using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Framework
{
    public class MnemonicRadioButtonElement : ButtonElement, IMnemonicElement
    {
        private readonly TextElement _textElement;
        private bool _checked;

        public MnemonicRadioButtonElement()
        {
            _textElement = new TextElement { AutoWidth = true, AutoHeight = true, HotkeyPrefix = HotkeyPrefix.Show, HitTestable = false };
            Children.Add(_textElement);
        }

        public string Text
        {
            get { return _textElement.Text; }
            set { _textElement.Text = value; }
        }

        public HotkeyPrefix HotkeyPrefix
        {
            get { return _textElement.HotkeyPrefix; }
            set { _textElement.HotkeyPrefix = value; }
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }
                _checked = value;
                SetFlags(ElementFlags.Pressed | ElementFlags.Checked, value);
                if (value && Parent != null)
                {
                    foreach (Element sibling in Parent.Children)
                    {
                        MnemonicRadioButtonElement radio = sibling as MnemonicRadioButtonElement;
                        if (radio != null && radio != this && radio.GetType() == GetType())
                        {
                            radio.Checked = false;
                        }
                    }
                }
                OnCheckedChanged();
            }
        }

        protected TextElement TextElement
        {
            get { return _textElement; }
        }

        protected virtual void OnCheckedChanged()
        {
            Invalidate();
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            if (_checked && (Flags & ElementFlags.Pressed) == 0)
            {
                SetFlags(ElementFlags.Pressed, true);
                return;
            }
            base.OnStateChanged(oldFlags);
        }

        public override void OnClick(EventArgs e)
        {
            Checked = true;
            base.OnClick(e);
        }

        public override bool HandleMnemonic()
        {
            if (!IsEnabled || !IsVisible)
            {
                return false;
            }
            OnClick(EventArgs.Empty);
            return true;
        }
    }

    public class RadioButtonWithIconElement : MnemonicRadioButtonElement
    {
        private const int GlyphSize = 13;
        private const int GlyphSpacing = 4;

        public RadioButtonWithIconElement()
        {
            AutoWidth = true;
            AutoHeight = true;
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            TextElement.Layout(graphics);
            int glyph = LogicalToDeviceUnits(GlyphSize);
            return new Size(glyph + LogicalToDeviceUnits(GlyphSpacing) + TextElement.Width, Math.Max(glyph, TextElement.Height));
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Rectangle content = ContentBounds;
            TextElement.Layout(graphics);
            int offset = LogicalToDeviceUnits(GlyphSize) + LogicalToDeviceUnits(GlyphSpacing);
            int x = RightToLeft ? content.Right - offset - TextElement.Width : content.X + offset;
            TextElement.Location = new Point(x, content.Y + (content.Height - TextElement.Height) / 2);
        }

        protected override void OnPaint(Graphics graphics, Rectangle contentBounds, Style style)
        {
            int glyph = LogicalToDeviceUnits(GlyphSize);
            int x = RightToLeft ? contentBounds.Right - glyph : contentBounds.X;
            Rectangle r = new Rectangle(x, contentBounds.Y + (contentBounds.Height - glyph) / 2, glyph, glyph);
            ButtonState state = (Checked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat;
            if (!IsEnabled)
            {
                state |= ButtonState.Inactive;
            }
            ControlPaint.DrawRadioButton(graphics, r, state);
        }
    }
}
