using System.Drawing;

namespace C1.Framework
{
    public class DynamicStyle : Style
    {
        public DynamicStyle(string name)
            : base(name)
        {
        }

        public Brush BorderBottom
        {
            get { return BorderEdges.Bottom.IsEmpty ? null : BrushFromColor(BorderEdges.Bottom); }
            set { BorderEdges.Bottom = ColorFromBrush(value); }
        }
    }
}
