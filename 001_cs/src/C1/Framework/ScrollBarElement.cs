using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class ScrollBarElement : Element
    {
        private readonly ButtonElement _decrease;
        private readonly ButtonElement _increase;
        private readonly Element _thumb;
        private int _value;
        private int _maximum = 100;
        private int _largeChange = 10;
        private int _dragOffset = -1;

        public event EventHandler ValueChanged;

        public ScrollBarElement()
        {
            _decrease = new ButtonElement { Focusable = false };
            _increase = new ButtonElement { Focusable = false };
            _thumb = new Element(new Style { BackColor = SystemColors.ControlDark }) { HitTestable = false };
            _decrease.Click += (s, e) => Value -= SmallChange;
            _increase.Click += (s, e) => Value += SmallChange;
            Children.Add(_decrease);
            Children.Add(_increase);
            Children.Add(_thumb);
            Style.BackColor = SystemColors.ControlLight;
            Width = SystemInformation.VerticalScrollBarWidth;
        }

        public int Minimum
        {
            get { return 0; }
        }

        public int Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = Math.Max(0, value);
                Value = _value;
                SetDirty();
            }
        }

        public int SmallChange { get; set; } = 1;

        public int LargeChange
        {
            get { return _largeChange; }
            set
            {
                _largeChange = Math.Max(1, value);
                Value = _value;
                SetDirty();
            }
        }

        public int MaximumValue
        {
            get { return Math.Max(0, _maximum - _largeChange + 1); }
        }

        public int Value
        {
            get { return _value; }
            set
            {
                int v = Math.Max(0, Math.Min(value, MaximumValue));
                if (v != _value)
                {
                    _value = v;
                    SetDirty();
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            return new Size(SystemInformation.VerticalScrollBarWidth, Height);
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Rectangle content = ContentBounds;
            int arrow = Math.Min(SystemInformation.VerticalScrollBarArrowHeight, content.Height / 2);
            _decrease.Bounds = new Rectangle(content.X, content.Y, content.Width, arrow);
            _increase.Bounds = new Rectangle(content.X, content.Bottom - arrow, content.Width, arrow);
            _thumb.Bounds = ThumbBounds(content, arrow);
        }

        protected override void OnPaint(Graphics graphics, Rectangle contentBounds, Style style)
        {
            int arrow = _decrease.Height;
            if (arrow > 0)
            {
                ControlPaint.DrawScrollButton(graphics, _decrease.Bounds, ScrollButton.Up, _decrease.IsPressed ? ButtonState.Pushed : ButtonState.Flat);
                ControlPaint.DrawScrollButton(graphics, _increase.Bounds, ScrollButton.Down, _increase.IsPressed ? ButtonState.Pushed : ButtonState.Flat);
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            Rectangle thumb = _thumb.Bounds;
            if (thumb.Contains(e.Location))
            {
                _dragOffset = e.Y - thumb.Y;
            }
            else if (e.Y < thumb.Y && e.Y > _decrease.Bounds.Bottom)
            {
                Value -= LargeChange;
            }
            else if (e.Y > thumb.Bottom && e.Y < _increase.Bounds.Top)
            {
                Value += LargeChange;
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (_dragOffset < 0 || e.Button != MouseButtons.Left)
            {
                return;
            }
            int track = _increase.Bounds.Top - _decrease.Bounds.Bottom - _thumb.Height;
            if (track > 0)
            {
                Value = (int)Math.Round((e.Y - _dragOffset - _decrease.Bounds.Bottom) * (double)MaximumValue / track);
            }
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            _dragOffset = -1;
        }

        private Rectangle ThumbBounds(Rectangle content, int arrow)
        {
            int track = content.Height - 2 * arrow;
            if (track <= 0 || _maximum <= 0)
            {
                return Rectangle.Empty;
            }
            int size = Math.Max(8, Math.Min(track, (int)((long)track * _largeChange / (_maximum + 1))));
            int max = MaximumValue;
            int top = max == 0 ? 0 : (int)((long)(track - size) * _value / max);
            return new Rectangle(content.X + 1, content.Y + arrow + top, Math.Max(0, content.Width - 2), size);
        }
    }
}
