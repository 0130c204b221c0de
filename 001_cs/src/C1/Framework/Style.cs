using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

namespace C1.Framework
{
    public class Style : IDisposable
    {
        private HashSet<string> _set = new HashSet<string>();
        private Color _foreColor = SystemColors.ControlText;
        private Color _backColor = Color.Transparent;
        private Color _backColor2 = Color.Transparent;
        private Font _font;
        private Thickness _padding;
        private Thickness _margins;
        private Thickness _border;
        private Brush _borderBrush;
        private Brush _backBrush;
        private BackgroundBrushProvider _backBrushProvider;
        private BorderEdges _borderEdges = new BorderEdges();
        private Corners _corners;
        private Alignment _horizontalAlignment = Alignment.Near;
        private Alignment _verticalAlignment = Alignment.Center;
        private bool _wordWrap = true;
        private GradientMode _gradientMode;
        private Blend _gradientBlend;
        private Point _gradientCenter = new Point(50, 50);
        private ColorBlend _gradientInterpolationColors;
        private Style _hot, _pressed, _disabled;
        private object _owner;

        public event EventHandler StyleChanged;

        public Style()
        {
        }

        public Style(string name)
        {
            Name = name;
        }

        public Style(object owner)
        {
            _owner = owner;
        }

        public string Name { get; set; }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { Set(ref _foreColor, value); }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                Set(ref _backColor, value);
                if (_backBrushProvider != null)
                {
                    _backBrushProvider.BackColor = value;
                }
            }
        }

        public Color BackColor2
        {
            get { return _backColor2; }
            set { Set(ref _backColor2, value); }
        }

        public Font Font
        {
            get { return _font; }
            set { Set(ref _font, value); }
        }

        public Thickness Padding
        {
            get { return _padding; }
            set { Set(ref _padding, value); }
        }

        public Thickness Margins
        {
            get { return _margins; }
            set { Set(ref _margins, value); }
        }

        public Thickness Border
        {
            get { return _border; }
            set { Set(ref _border, value); }
        }

        public Brush BorderBrush
        {
            get { return _borderBrush; }
            set { Set(ref _borderBrush, value); }
        }

        public Color BorderColor
        {
            get { return ColorFromBrush(_borderBrush); }
            set { BorderBrush = BrushFromColor(value); }
        }

        public BorderEdges BorderEdges
        {
            get { return _borderEdges; }
            set { Set(ref _borderEdges, value ?? new BorderEdges()); }
        }

        public Corners Corners
        {
            get { return _corners; }
            set { Set(ref _corners, value); }
        }

        public Alignment HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { Set(ref _horizontalAlignment, value); }
        }

        public Alignment VerticalAlignment
        {
            get { return _verticalAlignment; }
            set { Set(ref _verticalAlignment, value); }
        }

        public bool WordWrap
        {
            get { return _wordWrap; }
            set { Set(ref _wordWrap, value); }
        }

        public Brush BackBrush
        {
            get { return _backBrush; }
            set { Set(ref _backBrush, value); }
        }

        public BackgroundBrushProvider BackBrushProvider
        {
            get
            {
                if (_backBrushProvider == null)
                {
                    _backBrushProvider = new BackgroundBrushProvider { BackColor = _backColor };
                }
                return _backBrushProvider;
            }
            set { Set(ref _backBrushProvider, value); }
        }

        public GradientMode GradientMode
        {
            get { return _gradientMode; }
            set { Set(ref _gradientMode, value); }
        }

        public Blend GradientBlend
        {
            get { return _gradientBlend; }
            set { Set(ref _gradientBlend, value); }
        }

        public Point GradientCenter
        {
            get { return _gradientCenter; }
            set { Set(ref _gradientCenter, value); }
        }

        public ColorBlend GradientInterpolationColors
        {
            get { return _gradientInterpolationColors; }
            set { Set(ref _gradientInterpolationColors, value); }
        }

        public Style Hot
        {
            get { return _hot; }
            set { Set(ref _hot, value); }
        }

        public Style Pressed
        {
            get { return _pressed; }
            set { Set(ref _pressed, value); }
        }

        public Style Disabled
        {
            get { return _disabled; }
            set { Set(ref _disabled, value); }
        }

        public int InflateWidth(int width)
        {
            return width + _padding.Width + _border.Width + _margins.Width;
        }

        public int DeflateWidth(int width)
        {
            return Math.Max(0, width - _padding.Width - _border.Width - _margins.Width);
        }

        public int InflateHeight(int height)
        {
            return height + _padding.Height + _border.Height + _margins.Height;
        }

        public Brush GetBackBrush(Rectangle bounds)
        {
            if (_backBrush != null)
            {
                return (Brush)_backBrush.Clone();
            }
            if (_backBrushProvider != null && _backBrushProvider.IsGradient)
            {
                return _backBrushProvider.GetBrush(bounds);
            }
            if (_gradientMode != GradientMode.None)
            {
                BackgroundBrushProvider provider = new BackgroundBrushProvider
                {
                    BackColor = _backColor,
                    GradientColor = _backColor2,
                    GradientMode = _gradientMode,
                    Blend = _gradientBlend,
                    Center = _gradientCenter,
                    InterpolationColors = _gradientInterpolationColors
                };
                return provider.GetBrush(bounds);
            }
            Color back = _backBrushProvider != null ? _backBrushProvider.BackColor : _backColor;
            return back.A == 0 ? null : new SolidBrush(back);
        }

        public void Merge(Style other)
        {
            if (other == null || other == this)
            {
                return;
            }
            foreach (string name in other._set)
            {
                if (!_set.Contains(name))
                {
                    CopyProperty(other, name);
                }
            }
            if (Font == null && other.Font != null)
            {
                _font = other.Font;
            }
        }

        public Style Clone()
        {
            Style clone = (Style)MemberwiseClone();
            clone.StyleChanged = null;
            clone._owner = null;
            clone._borderEdges = _borderEdges.Clone();
            clone._backBrushProvider = _backBrushProvider?.Clone();
            clone._set = new HashSet<string>(_set);
            return clone;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            StyleChanged = null;
        }

        protected virtual void OnStyleChanged(EventArgs e)
        {
            StyleChanged?.Invoke(this, e);
            (_owner as Element)?.Invalidate();
        }

        public static Brush BrushFromColor(Color color)
        {
            return new SolidBrush(color);
        }

        public static Color ColorFromBrush(Brush brush)
        {
            SolidBrush solid = brush as SolidBrush;
            if (solid != null)
            {
                return solid.Color;
            }
            LinearGradientBrush linear = brush as LinearGradientBrush;
            if (linear != null)
            {
                return linear.LinearColors[0];
            }
            return Color.Empty;
        }

        private void CopyProperty(Style other, string name)
        {
            System.Reflection.PropertyInfo property = typeof(Style).GetProperty(name);
            object value = property.GetValue(other, null);
            BackgroundBrushProvider provider = value as BackgroundBrushProvider;
            BorderEdges edges = value as BorderEdges;
            if (provider != null)
            {
                value = provider.Clone();
            }
            else if (edges != null)
            {
                value = edges.Clone();
            }
            property.SetValue(this, value, null);
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            _set.Add(name);
            OnStyleChanged(EventArgs.Empty);
        }
    }
}
