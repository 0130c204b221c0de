using System.Drawing;

namespace C1.Win.FlexGrid
{
    public class GridRendererOffice2010Silver : GridRendererOffice2007
    {
        public GridRendererOffice2010Silver()
            : base(Color.FromArgb(unchecked((int)0xFFF0F1F2)), Color.FromArgb(unchecked((int)0xFFFCE4AB)), Color.FromArgb(unchecked((int)0xFFF8D47C)), Color.FromArgb(unchecked((int)0xFFB6BABF)), Color.FromArgb(unchecked((int)0xFFE0E3E7)), Color.FromArgb(unchecked((int)0xFF3B3B3B)))
        {
        }
    }
}
