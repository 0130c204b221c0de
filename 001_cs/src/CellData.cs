using System.Drawing;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util.Styles;

internal class CellData
{
    internal Style a;
    internal CheckEnum b;
    internal Image c;
    internal object d;
}
