using System.Drawing;

namespace C1.Win.FlexGrid
{
    public class GridRendererOffice2010Blue : GridRendererOffice2007
    {
        public GridRendererOffice2010Blue()
            : base(Color.FromArgb(unchecked((int)0xFFDFE9F5)), Color.FromArgb(unchecked((int)0xFFFCE4AB)), Color.FromArgb(unchecked((int)0xFFF8D47C)), Color.FromArgb(unchecked((int)0xFFA0B3CB)), Color.FromArgb(unchecked((int)0xFFCFE0F6)), Color.FromArgb(unchecked((int)0xFF1E395B)))
        {
        }
    }
}
