using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.FlexGrid
{
    public class GridTree : IDisposable
    {
        private readonly GridEngine _grid;
        private int _column = -1;
        private TreeStyleFlags _style = TreeStyleFlags.Complete;
        private int _indent = 13;

        private bool _updating;

        internal bool c;

        internal GridTree(GridEngine grid)
        {
            _grid = grid;
            LineColor = Color.DarkGray;
            LineStyle = DashStyle.Dot;
        }

        public int Column
        {
            get { return _column; }
            set
            {
                if (_column != value)
                {
                    _column = value;
                    _grid.NotifyChanged(GridChangedTypeEnum.GridChanged);
                }
            }
        }

        public TreeStyleFlags Style
        {
            get { return _style; }
            set
            {
                if (_style != value)
                {
                    _style = value;
                    _grid.NotifyChanged(GridChangedTypeEnum.GridChanged);
                }
            }
        }

        public int Indent
        {
            get { return _indent; }
            set
            {
                _indent = Math.Max(0, value);
                _grid.NotifyChanged(GridChangedTypeEnum.GridChanged);
            }
        }

        public Color LineColor { get; set; }

        public DashStyle LineStyle { get; set; }

        public Image NodeImageCollapsed { get; set; }

        public Image NodeImageExpanded { get; set; }

        internal bool Collapsed
        {
            get { return c; }
            set { c = value; }
        }

        public void Show(int level)
        {
            foreach (Row row in _grid.Rows)
            {
                if (row.IsNode)
                {
                    row.Node.Collapsed = row.NodeLevel >= level;
                }
            }
        }

        internal bool p_a
        {
            get { return _style != TreeStyleFlags.None && _column >= 0 && _column < _grid.Columns.Count; }
        }

        internal bool m_b(TreeStyleFlags flag)
        {
            return (_style & flag) != 0;
        }

        internal int m_i(int col)
        {
            return p_a && col == _column ? _indent : 0;
        }

        internal int m_j(int row, int col)
        {
            return GetIndent(row, col);
        }

        public int GetIndent(int row, int col)
        {
            if (!p_a || col != _column || _grid.IsRowOutOfRange(row))
            {
                return 0;
            }
            Row r = _grid.Rows[row];
            if (r.IsNode)
            {
                return (r.NodeLevel + 1) * _indent;
            }
            for (int i = row - 1; i >= _grid.Rows.Fixed; i--)
            {
                if (_grid.Rows[i].IsNode)
                {
                    return (_grid.Rows[i].NodeLevel + 2) * _indent;
                }
            }
            return 0;
        }

        public int GetGridLineWidth(int row, int col)
        {
            return m_b(TreeStyleFlags.Lines) ? GetIndent(row, col) : 0;
        }

        public Node GetNode(Row row)
        {
            return row.IsNode ? new Node(row) : null;
        }

        internal void OnRowNodeChanged(Row row, bool isNode)
        {
            row.SetFlag(ChangeFlags.Sorting, isNode);
            Update(false);
        }

        public void Update(bool force)
        {
            if (_updating)
            {
                return;
            }
            _updating = true;
            try
            {
                var parents = new List<Row>();
                foreach (Row row in _grid.Rows)
                {
                    if (!row.IsNode)
                    {
                        continue;
                    }
                    while (parents.Count > 0 && parents[parents.Count - 1].NodeLevel >= row.NodeLevel)
                    {
                        parents.RemoveAt(parents.Count - 1);
                    }
                    if (parents.Count > 0)
                    {
                        row.ReparentTo(parents[parents.Count - 1]);
                    }
                    else if (row.IsReadOnly != null)
                    {
                        row.RemoveFromParent();
                    }
                    parents.Add(row);
                }
            }
            finally
            {
                _updating = false;
            }
            if (force)
            {
                _grid.NotifyChanged(GridChangedTypeEnum.GridChanged);
            }
        }

        internal Rectangle m_g(int row, int col)
        {
            Rectangle cell = _grid.Grid.GetCellRectDisplay(row, col, false, false);
            Row r = _grid.Rows[row];
            if (!p_a || col != _column || !r.IsNode || cell.IsEmpty)
            {
                return Rectangle.Empty;
            }
            int size = Math.Min(_indent, cell.Height);
            int x = cell.X + r.NodeLevel * _indent + (_indent - size) / 2;
            if (((Util.BaseControls.ScrollableControl)_grid.Grid).IsRightToLeft)
            {
                x = cell.Right - (x - cell.X) - size;
            }
            return new Rectangle(x, cell.Y + (cell.Height - size) / 2, size, size);
        }

        internal Rectangle m_h(Rectangle rc, int level, bool rightToLeft)
        {
            int x = rightToLeft ? rc.Right - (level + 1) * _indent : rc.X + level * _indent;
            return new Rectangle(x, rc.Y, Math.Min(_indent, rc.Width), rc.Height);
        }

        internal void m_k(C1FlexGridBase grid, Graphics g, Rectangle rect, Node node, int row, DrawColorMode mode)
        {
            Rectangle button = m_g(row, _column);
            if (button.IsEmpty)
            {
                return;
            }
            Color lineColor = mode == DrawColorMode.Grayscale ? CellLayout.m_o(LineColor) : LineColor;
            if (m_b(TreeStyleFlags.Lines) && node.Level > 0)
            {
                using (var pen = new Pen(lineColor) { DashStyle = LineStyle })
                {
                    int midY = button.Y + button.Height / 2;
                    int parentX = button.X - _indent / 2;
                    g.DrawLine(pen, parentX, rect.Y, parentX, midY);
                    g.DrawLine(pen, parentX, midY, button.X, midY);
                }
            }
            if (!m_b(TreeStyleFlags.Symbols))
            {
                return;
            }
            Image image = node.Collapsed ? NodeImageCollapsed : NodeImageExpanded;
            if (image != null)
            {
                g.DrawImage(image, button);
                return;
            }
            Rectangle box = new Rectangle(button.X + 2, button.Y + 2, Math.Max(4, button.Width - 5), Math.Max(4, button.Height - 5));
            using (var pen = new Pen(lineColor))
            {
                g.FillRectangle(SystemBrushes.Window, box);
                g.DrawRectangle(pen, box);
                int midY = box.Y + box.Height / 2;
                int midX = box.X + box.Width / 2;
                g.DrawLine(Pens.Black, box.X + 2, midY, box.Right - 2, midY);
                if (node.Collapsed)
                {
                    g.DrawLine(Pens.Black, midX, box.Y + 2, midX, box.Bottom - 2);
                }
            }
        }

        public void Dispose()
        {
            NodeImageCollapsed = null;
            NodeImageExpanded = null;
        }
    }
}
