using System.Drawing;

namespace C1.Win.FlexGrid
{
    public class GridRendererOffice2007Blue : GridRendererOffice2007
    {
        public GridRendererOffice2007Blue()
            : base(Color.FromArgb(unchecked((int)0xFFE3EFFF)), Color.FromArgb(unchecked((int)0xFFFFE7A2)), Color.FromArgb(unchecked((int)0xFFFFD58D)), Color.FromArgb(unchecked((int)0xFF9EB6CE)), Color.FromArgb(unchecked((int)0xFFC2DCFD)), Color.FromArgb(unchecked((int)0xFF15428B)))
        {
        }
    }
}
