using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public abstract class StackPanel : Element
    {
        protected StackPanel(Style style)
            : base(style)
        {
        }

        public Orientation Orientation { get; set; }

        protected override Size Measure(Graphics graphics, Style style)
        {
            Size size = Size.Empty;
            foreach (Element child in Children)
            {
                if (!child.Visible)
                {
                    continue;
                }
                child.Layout(graphics);
                if (Orientation == Orientation.Horizontal)
                {
                    size.Width += child.Width;
                    size.Height = Math.Max(size.Height, child.Height);
                }
                else
                {
                    size.Height += child.Height;
                    size.Width = Math.Max(size.Width, child.Width);
                }
            }
            return size;
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Rectangle content = ContentBounds;
            bool horizontal = Orientation == Orientation.Horizontal;
            int total = 0;
            int count = 0;
            foreach (Element child in Children)
            {
                if (child.Visible)
                {
                    child.Layout(graphics);
                    total += horizontal ? child.Width : child.Height;
                    count++;
                }
            }
            Alignment along = horizontal ? style.HorizontalAlignment : style.VerticalAlignment;
            Alignment across = horizontal ? style.VerticalAlignment : style.HorizontalAlignment;
            int free = (horizontal ? content.Width : content.Height) - total;
            int offset = along == Alignment.Center ? free / 2 : along == Alignment.Far ? free : 0;
            int gap = along == Alignment.Spread && count > 1 ? Math.Max(0, free) / (count - 1) : 0;
            bool reverse = horizontal && RightToLeft;
            int position = offset;
            foreach (Element child in Children)
            {
                if (!child.Visible)
                {
                    continue;
                }
                int crossSize = horizontal ? content.Height : content.Width;
                int childCross = horizontal ? child.Height : child.Width;
                if (across == Alignment.Stretch || !(horizontal ? child.AutoHeight : child.AutoWidth))
                {
                    childCross = crossSize;
                }
                int cross = across == Alignment.Center ? (crossSize - childCross) / 2 : across == Alignment.Far ? crossSize - childCross : 0;
                int main = horizontal ? child.Width : child.Height;
                int start = reverse ? content.Width - position - main : position;
                child.Bounds = horizontal
                    ? new Rectangle(content.X + start, content.Y + cross, main, childCross)
                    : new Rectangle(content.X + cross, content.Y + start, childCross, main);
                child.Layout(graphics);
                position += main + gap;
            }
        }
    }

    public class RowPanel : StackPanel
    {
        public RowPanel()
            : this(null)
        {
        }

        public RowPanel(Style style)
            : base(style)
        {
            Orientation = Orientation.Horizontal;
        }
    }

    public class ColumnPanel : StackPanel
    {
        public ColumnPanel()
            : this(null)
        {
        }

        public ColumnPanel(Style style)
            : base(style)
        {
            Orientation = Orientation.Vertical;
        }
    }
}
