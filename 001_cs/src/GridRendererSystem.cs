using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.FlexGrid
{
    public class GridRendererSystem : C1FlexGridRenderer
    {
        public override Brush GetBackgroundBrush(C1FlexGridBase flex, CellType cellType, Rectangle bounds)
        {
            switch (cellType)
            {
                case CellType.TopLeft:
                case CellType.ColumnHeader:
                case CellType.RowHeader:
                case CellType.Footer:
                    return SystemBrushes.Control;
                case CellType.ColumnHeaderHot:
                case CellType.RowHeaderHot:
                    return SystemBrushes.ControlLight;
                case CellType.ColumnHeaderSelected:
                case CellType.RowHeaderSelected:
                case CellType.ColumnHeaderSelectedHot:
                case CellType.RowHeaderSelectedHot:
                    return SystemBrushes.ControlDark;
            }
            return null;
        }

        public override Pen GetBorderPen(CellType cellType)
        {
            return cellType == CellType.Normal || cellType == CellType.Highlight || cellType == CellType.Cursor ? null : SystemPens.ControlDark;
        }
    }
}
