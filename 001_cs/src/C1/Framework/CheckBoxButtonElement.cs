using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class CheckBoxButtonElement : ButtonElement
    {
        private const int BoxSize = 13;
        private const int BoxSpacing = 4;

        private readonly TextElement _textElement;
        private CheckState _checkState;

        public event EventHandler CheckedChanged;

        public CheckBoxButtonElement()
        {
            _textElement = new TextElement { AutoWidth = true, AutoHeight = true };
            Children.Add(_textElement);
            AutoWidth = true;
            AutoHeight = true;
        }

        public bool Checked
        {
            get { return _checkState != CheckState.Unchecked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public CheckState CheckState
        {
            get { return _checkState; }
            set
            {
                if (_checkState != value)
                {
                    _checkState = value;
                    SetFlags(ElementFlags.Checked, value != CheckState.Unchecked);
                    OnCheckedChanged(EventArgs.Empty);
                }
            }
        }

        public string Text
        {
            get { return _textElement.Text; }
            set { _textElement.Text = value; }
        }

        public TextElement GetTextElement()
        {
            return _textElement;
        }

        public override void OnClick(EventArgs e)
        {
            Checked = _checkState != CheckState.Checked;
            base.OnClick(e);
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                OnClick(EventArgs.Empty);
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            CheckedChanged?.Invoke(this, e);
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            _textElement.Layout(graphics);
            int box = LogicalToDeviceUnits(BoxSize);
            return new Size(box + LogicalToDeviceUnits(BoxSpacing) + _textElement.Width, Math.Max(box, _textElement.Height));
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Rectangle content = ContentBounds;
            _textElement.Layout(graphics);
            int offset = LogicalToDeviceUnits(BoxSize) + LogicalToDeviceUnits(BoxSpacing);
            int x = RightToLeft ? content.Right - offset - _textElement.Width : content.X + offset;
            _textElement.Location = new Point(x, content.Y + (content.Height - _textElement.Height) / 2);
        }

        protected override void OnPaint(Graphics graphics, Rectangle contentBounds, Style style)
        {
            int box = LogicalToDeviceUnits(BoxSize);
            int x = RightToLeft ? contentBounds.Right - box : contentBounds.X;
            Rectangle r = new Rectangle(x, contentBounds.Y + (contentBounds.Height - box) / 2, box, box);
            ButtonState state = (_checkState != CheckState.Unchecked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat;
            if (!IsEnabled || _checkState == CheckState.Indeterminate)
            {
                state |= ButtonState.Inactive;
            }
            ControlPaint.DrawCheckBox(graphics, r, state);
        }
    }
}
