using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    public partial class CellStyle
    {
        internal Style Current
        {
            get { return InnerStyle; }
        }
    }
}
