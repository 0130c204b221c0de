using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.FlexGrid
{
    public class GridRendererOffice2007 : C1FlexGridRenderer
    {
        private readonly Color _header;
        private readonly Color _headerHot;
        private readonly Color _headerSelected;
        private readonly Color _border;
        private readonly Color _headerForeColor;
        private readonly Dictionary<CellType, Brush> _brushes = new Dictionary<CellType, Brush>();
        private Pen _borderPen;

        protected GridRendererOffice2007(Color header, Color headerHot, Color headerSelected, Color border, Color highlight, Color headerForeColor)
        {
            _header = header;
            _headerHot = headerHot;
            _headerSelected = headerSelected;
            _border = border;
            Highlight = highlight;
            _headerForeColor = headerForeColor;
        }

        public Color Highlight { get; }

        public override bool TracksMouse
        {
            get { return true; }
        }

        public override Color HeaderForeColor
        {
            get { return _headerForeColor; }
        }

        public override Brush GetBackgroundBrush(C1FlexGridBase flex, CellType cellType, Rectangle bounds)
        {
            Color? color = null;
            switch (cellType)
            {
                case CellType.TopLeft:
                case CellType.ColumnHeader:
                case CellType.RowHeader:
                case CellType.Footer:
                    color = _header;
                    break;
                case CellType.ColumnHeaderHot:
                case CellType.RowHeaderHot:
                    color = _headerHot;
                    break;
                case CellType.ColumnHeaderSelected:
                case CellType.RowHeaderSelected:
                case CellType.ColumnHeaderSelectedHot:
                case CellType.RowHeaderSelectedHot:
                    color = _headerSelected;
                    break;
            }
            if (color == null)
            {
                return null;
            }
            Brush brush;
            if (!_brushes.TryGetValue(cellType, out brush))
            {
                brush = new SolidBrush(color.Value);
                _brushes[cellType] = brush;
            }
            return brush;
        }

        public override Pen GetBorderPen(CellType cellType)
        {
            if (cellType == CellType.Normal || cellType == CellType.Highlight || cellType == CellType.Cursor)
            {
                return null;
            }
            return _borderPen ?? (_borderPen = new Pen(_border));
        }
    }
}
