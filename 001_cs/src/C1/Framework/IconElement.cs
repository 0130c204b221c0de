using System.Drawing;

namespace C1.Framework
{
    public class IconElement : Element
    {
        public virtual Size IconSize
        {
            get { return new Size(16, 16); }
        }

        public static IconElement CreateElement(C1PathIcon icon)
        {
            return new PathIconElement(icon);
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            return new Size(LogicalToDeviceUnits(IconSize.Width), LogicalToDeviceUnits(IconSize.Height));
        }
    }

    public class PathIconElement : IconElement
    {
        public PathIconElement(C1PathIcon icon)
        {
            Icon = icon;
            AutoWidth = true;
            AutoHeight = true;
        }

        public C1PathIcon Icon { get; set; }

        public override Size IconSize
        {
            get { return Icon == null || Icon.Size.IsEmpty ? base.IconSize : Icon.Size; }
        }

        protected override void OnPaint(Graphics graphics, Rectangle contentBounds, Style style)
        {
            if (Icon != null)
            {
                Icon.Draw(graphics, contentBounds, IsEnabled ? style.ForeColor : SystemColors.GrayText);
            }
        }
    }
}
