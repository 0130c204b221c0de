using System.Drawing;

namespace C1.Win.FlexGrid
{
    public class GridRendererOffice2007Black : GridRendererOffice2007
    {
        public GridRendererOffice2007Black()
            : base(Color.FromArgb(unchecked((int)0xFFD4D4D4)), Color.FromArgb(unchecked((int)0xFFFFE7A2)), Color.FromArgb(unchecked((int)0xFFFFD58D)), Color.FromArgb(unchecked((int)0xFF919191)), Color.FromArgb(unchecked((int)0xFFC8C8C8)), Color.FromArgb(unchecked((int)0xFF000000)))
        {
        }
    }
}
