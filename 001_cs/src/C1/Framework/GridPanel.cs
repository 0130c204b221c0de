using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Framework
{
    public class GridRow : Element
    {
    }

    public class GridColumn
    {
        public int Width { get; internal set; }
    }

    public class GridCell
    {
        private readonly GridPanel _panel;
        private readonly int _row;
        private readonly int _column;

        internal GridCell(GridPanel panel, int row, int column)
        {
            _panel = panel;
            _row = row;
            _column = column;
        }

        public Element Element
        {
            get
            {
                ElementList cells = _panel.Children[_row].Children;
                return _column < cells.Count ? cells[_column] : null;
            }
            set
            {
                ElementList cells = _panel.Children[_row].Children;
                if (value != null && value.Parent != null)
                {
                    value.Parent.Children.Remove(value);
                }
                if (_column < cells.Count)
                {
                    cells[_column] = value;
                }
                else
                {
                    cells.Add(value);
                }
            }
        }
    }

    public class GridPanel : Element
    {
        private readonly List<GridColumn> _columns = new List<GridColumn>();

        public GridPanel(int rows, int columns)
        {
            for (int c = 0; c < columns; c++)
            {
                _columns.Add(new GridColumn());
            }
            for (int r = 0; r < rows; r++)
            {
                Children.Add(new GridRow());
            }
            AutoHeight = true;
        }

        public List<GridColumn> Columns
        {
            get { return _columns; }
        }

        public GridCell this[int row, int column]
        {
            get
            {
                if (row < 0 || row >= Children.Count || column < 0 || column >= _columns.Count)
                {
                    throw new ArgumentOutOfRangeException();
                }
                return new GridCell(this, row, column);
            }
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            int height = 0;
            int width = 0;
            foreach (Element row in Children)
            {
                int rowWidth = 0;
                int rowHeight = 0;
                foreach (Element cell in row.Children)
                {
                    if (cell.Visible)
                    {
                        cell.Layout(graphics);
                        rowWidth += cell.Width;
                        rowHeight = Math.Max(rowHeight, cell.Height);
                    }
                }
                width = Math.Max(width, rowWidth);
                height += rowHeight;
            }
            return new Size(width, height);
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Rectangle content = ContentBounds;
            int columnWidth = _columns.Count == 0 ? 0 : content.Width / _columns.Count;
            foreach (GridColumn column in _columns)
            {
                column.Width = columnWidth;
            }
            int y = content.Y;
            foreach (Element row in Children)
            {
                int rowHeight = 0;
                int index = 0;
                foreach (Element cell in row.Children)
                {
                    if (!cell.Visible)
                    {
                        continue;
                    }
                    cell.Layout(graphics);
                    int x = RightToLeft ? content.Width - (index + 1) * columnWidth : index * columnWidth;
                    cell.Bounds = new Rectangle(x, 0, cell.AutoWidth ? Math.Min(cell.Width, columnWidth) : columnWidth, cell.Height);
                    rowHeight = Math.Max(rowHeight, cell.Height);
                    index++;
                }
                row.Bounds = new Rectangle(content.X, y, content.Width, rowHeight);
                y += rowHeight;
            }
        }
    }
}
