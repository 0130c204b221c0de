using System.Drawing;

namespace C1.Framework
{
    public class BorderEdges
    {
        public Color Left { get; set; }

        public Color Top { get; set; }

        public Color Right { get; set; }

        public Color Bottom { get; set; }

        public bool IsEmpty
        {
            get { return Left.IsEmpty && Top.IsEmpty && Right.IsEmpty && Bottom.IsEmpty; }
        }

        public BorderEdges Clone()
        {
            return (BorderEdges)MemberwiseClone();
        }
    }
}
