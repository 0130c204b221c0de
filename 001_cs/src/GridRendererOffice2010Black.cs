using System.Drawing;

namespace C1.Win.FlexGrid
{
    public class GridRendererOffice2010Black : GridRendererOffice2007
    {
        public GridRendererOffice2010Black()
            : base(Color.FromArgb(unchecked((int)0xFFC9CCD1)), Color.FromArgb(unchecked((int)0xFFFCE4AB)), Color.FromArgb(unchecked((int)0xFFF8D47C)), Color.FromArgb(unchecked((int)0xFF878B91)), Color.FromArgb(unchecked((int)0xFFB5B9BF)), Color.FromArgb(unchecked((int)0xFF000000)))
        {
        }
    }
}
