using System.Drawing;

namespace C1.Win.FlexGrid
{
    public class GridRendererOffice2007Silver : GridRendererOffice2007
    {
        public GridRendererOffice2007Silver()
            : base(Color.FromArgb(unchecked((int)0xFFF2F2F7)), Color.FromArgb(unchecked((int)0xFFFFE7A2)), Color.FromArgb(unchecked((int)0xFFFFD58D)), Color.FromArgb(unchecked((int)0xFFA5ACB5)), Color.FromArgb(unchecked((int)0xFFD7DAE0)), Color.FromArgb(unchecked((int)0xFF4C535C)))
        {
        }
    }
}
