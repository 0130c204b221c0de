using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MarqueeStyle
    {
        private BorderAlign _borderAlign = BorderAlign.Inside;
        private Padding _backgroundPadding = Padding.Empty;
        private Color _backgroundPaddingColor = Color.Transparent;
        private MarqueeBorderMode _borderMode = MarqueeBorderMode.None;
        private Color _color = Color.Black;
        private int _width = 1;

        public event PropertyChangedEventHandler PropertyChanged;

        [DefaultValue(BorderAlign.Inside)]
        public BorderAlign BorderAlign
        {
            get { return _borderAlign; }
            set { Set(ref _borderAlign, value, nameof(BorderAlign)); }
        }

        public Padding BackgroundPadding
        {
            get { return _backgroundPadding; }
            set { Set(ref _backgroundPadding, value, nameof(BackgroundPadding)); }
        }

        public Color BackgroundPaddingColor
        {
            get { return _backgroundPaddingColor; }
            set { Set(ref _backgroundPaddingColor, value, nameof(BackgroundPaddingColor)); }
        }

        [DefaultValue(MarqueeBorderMode.None)]
        public MarqueeBorderMode BorderMode
        {
            get { return _borderMode; }
            set { Set(ref _borderMode, value, nameof(BorderMode)); }
        }

        public Color Color
        {
            get { return _color; }
            set { Set(ref _color, value, nameof(Color)); }
        }

        [DefaultValue(1)]
        public int Width
        {
            get { return _width; }
            set { Set(ref _width, value, nameof(Width)); }
        }

        internal Pen BorderPen
        {
            get { return new Pen(_color, _width); }
        }

        internal Pen GrayscaleBorderPen
        {
            get { return new Pen(CellLayout.m_o(_color), _width); }
        }

        internal Pen PaddingPen
        {
            get { return new Pen(_backgroundPaddingColor, 1); }
        }

        internal Pen GrayscalePaddingPen
        {
            get { return new Pen(CellLayout.m_o(_backgroundPaddingColor), 1); }
        }

        private void Set<T>(ref T field, T value, string name)
        {
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
