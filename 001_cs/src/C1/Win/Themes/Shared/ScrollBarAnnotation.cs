using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Themes.Shared
{
    public class ScrollBarAnnotation
    {
        public ScrollBarAnnotation(string text, double position, Color? color = null, HorizontalAlignment alignment = HorizontalAlignment.Center, int width = 100, int height = 2)
        {
            Text = text;
            Position = position;
            Color = color ?? Color.Gray;
            Alignment = alignment;
            Width = width;
            Height = height;
        }

        public string Text { get; set; }

        public double Position { get; set; }

        public Color Color { get; set; }

        public HorizontalAlignment Alignment { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int DrawingOrder { get; set; }

        public Rectangle ClientBounds { get; internal set; }
    }
}
