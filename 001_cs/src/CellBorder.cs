using System.Drawing;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    public class CellBorder
    {
        private readonly Style _style;

        internal CellBorder(Style style)
        {
            _style = style;
        }

        private BorderAttribute Current
        {
            get { return (BorderAttribute)_style.GetAttribute("Border"); }
        }

        private void Update(System.Action<BorderAttribute> change)
        {
            BorderAttribute border = Current.Clone();
            change(border);
            _style.SetAttribute("Border", border, true);
        }

        public BorderStyleEnum Style
        {
            get { return Current.Style; }
            set { Update(b => b.Style = value); }
        }

        public int Width
        {
            get { return Current.Width; }
            set { Update(b => b.Width = value); }
        }

        public Color Color
        {
            get { return Current.Color; }
            set { Update(b => b.Color = value); }
        }

        public BorderDirEnum Direction
        {
            get { return Current.Direction; }
            set { Update(b => b.Direction = value); }
        }

        public int HorizontalWidth
        {
            get { return Current.HorizontalWidth; }
            set { Update(b => b.HorizontalWidth = value); }
        }

        public int VerticalWidth
        {
            get { return Current.VerticalWidth; }
            set { Update(b => b.VerticalWidth = value); }
        }

        public Color HorizontalColor
        {
            get { return Current.HorizontalColor; }
            set { Update(b => b.HorizontalColor = value); }
        }

        public Color VerticalColor
        {
            get { return Current.VerticalColor; }
            set { Update(b => b.VerticalColor = value); }
        }
    }
}
