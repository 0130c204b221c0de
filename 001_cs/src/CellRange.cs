using System;
using System.Drawing;
using System.Text;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    public struct CellRange
    {
        public int r1;
        public int c1;
        public int r2;
        public int c2;
        internal GridEngine a;
        internal SortMode c;

        internal static readonly CellRange b = new CellRange(null, -1, -1, -1, -1);

        internal CellRange(GridEngine grid, int row, int col)
            : this(grid, row, col, row, col)
        {
        }

        internal CellRange(GridEngine grid, int row1, int col1, int row2, int col2)
        {
            a = grid;
            r1 = row1;
            c1 = col1;
            r2 = row2;
            c2 = col2;
            c = SortMode.Ascending;
        }

        public static CellRange EmptyRange
        {
            get { return b; }
        }

        public int TopRow
        {
            get { return Math.Min(r1, r2); }
        }

        public int BottomRow
        {
            get { return Math.Max(r1, r2); }
        }

        public int LeftCol
        {
            get { return Math.Min(c1, c2); }
        }

        public int RightCol
        {
            get { return Math.Max(c1, c2); }
        }

        public bool IsValid
        {
            get
            {
                if (a == null)
                {
                    return r1 >= 0 && c1 >= 0 && r2 >= 0 && c2 >= 0;
                }
                return !a.IsCellOutOfRange(r1, c1) && !a.IsCellOutOfRange(r2, c2);
            }
        }

        public bool IsSingleCell
        {
            get { return r1 == r2 && c1 == c2; }
        }

        public bool IsSingleRow
        {
            get { return r1 == r2; }
        }

        public bool IsSingleColumn
        {
            get { return c1 == c2; }
        }

        public bool Contains(int row, int col)
        {
            return ContainsRow(row) && ContainsCol(col);
        }

        public bool ContainsRow(int row)
        {
            return row >= TopRow && row <= BottomRow;
        }

        public bool ContainsCol(int col)
        {
            return col >= LeftCol && col <= RightCol;
        }

        public void Normalize()
        {
            int top = TopRow, bottom = BottomRow, left = LeftCol, right = RightCol;
            r1 = top;
            r2 = bottom;
            c1 = left;
            c2 = right;
        }

        internal CellRange m_i()
        {
            CellRange result = this;
            result.Normalize();
            return result;
        }

        public bool IsSameRange(CellRange range)
        {
            return TopRow == range.TopRow && BottomRow == range.BottomRow && LeftCol == range.LeftCol && RightCol == range.RightCol;
        }

        public bool IsInside(CellRange range)
        {
            return range.ContainsRow(TopRow) && range.ContainsRow(BottomRow) && range.ContainsCol(LeftCol) && range.ContainsCol(RightCol);
        }

        public void Inflate(int rows, int cols)
        {
            Normalize();
            r1 -= rows;
            r2 += rows;
            c1 -= cols;
            c2 += cols;
        }

        internal void m_a(CellRange target)
        {
            for (int r = TopRow; r <= BottomRow; r++)
            {
                for (int col = LeftCol; col <= RightCol; col++)
                {
                    if (!target.IsValid || !target.Contains(r, col))
                    {
                        a.ClearCell(r, col, ClearFlags.Content);
                    }
                }
            }
        }

        public CellRange Intersect(CellRange range)
        {
            CellRange result = new CellRange(a, Math.Max(TopRow, range.TopRow), Math.Max(LeftCol, range.LeftCol), Math.Min(BottomRow, range.BottomRow), Math.Min(RightCol, range.RightCol));
            if (result.r1 > result.r2 || result.c1 > result.c2)
            {
                result.r1 = result.c1 = result.r2 = result.c2 = -1;
            }
            return result;
        }

        internal CellRange m_g(CellRange range)
        {
            return Intersect(range);
        }

        public CellRange Union(CellRange range)
        {
            if (!range.IsValid)
            {
                return this;
            }
            if (!IsValid)
            {
                return range;
            }
            return new CellRange(a, Math.Min(TopRow, range.TopRow), Math.Min(LeftCol, range.LeftCol), Math.Max(BottomRow, range.BottomRow), Math.Max(RightCol, range.RightCol));
        }

        internal CellRange m_e(CellRange range)
        {
            CellRange result = Union(range);
            result.c = c;
            return result;
        }

        public object Data
        {
            get { return a.Grid.GetData(r1, c1); }
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                {
                    for (int col = LeftCol; col <= RightCol; col++)
                    {
                        a.Grid.SetData(r, col, value);
                    }
                }
            }
        }

        public string DataDisplay
        {
            get { return a.Grid.GetDataDisplay(r1, c1); }
        }

        public string Clip
        {
            get { return a.GetRangeClipText(m_i(), ClipboardCopyModeEnum.DataOnly, false); }
        }

        public CellStyle Style
        {
            get
            {
                Style style = a.GetCellStyleOverride(r1, c1);
                return style == null ? null : new CellStyle(style);
            }
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                {
                    for (int col = LeftCol; col <= RightCol; col++)
                    {
                        a.SetCellStyle(r, col, value?.InnerStyle);
                    }
                }
            }
        }

        public CellStyle StyleNew
        {
            get
            {
                CellStyle style = Style;
                if (style == null)
                {
                    style = new CellStyle(a.CellStyles.GetNormalStyle());
                    Style = style;
                }
                return style;
            }
        }

        public CellStyle StyleDisplay
        {
            get { return a.Grid.GetCellStyleDisplay(r1, c1); }
        }

        public CheckEnum Checkbox
        {
            get { return a.GetCheckState(r1, c1); }
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                {
                    for (int col = LeftCol; col <= RightCol; col++)
                    {
                        a.SetCheckState(r, col, value);
                    }
                }
            }
        }

        public Image Image
        {
            get { return a.GetCellImage(r1, c1); }
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                {
                    for (int col = LeftCol; col <= RightCol; col++)
                    {
                        a.SetCellImage(r, col, value);
                    }
                }
            }
        }

        public object UserData
        {
            get { return a.GetUserData(r1, c1); }
            set
            {
                for (int r = TopRow; r <= BottomRow; r++)
                {
                    for (int col = LeftCol; col <= RightCol; col++)
                    {
                        a.SetUserData(r, col, value);
                    }
                }
            }
        }

        public void Clear(ClearFlags flags)
        {
            a.ClearRange(flags, m_i());
        }

        public void Clear()
        {
            Clear(ClearFlags.All);
        }

        public void ClearData()
        {
            Clear(ClearFlags.Content);
        }

        public override bool Equals(object obj)
        {
            return obj is CellRange range && range.r1 == r1 && range.c1 == c1 && range.r2 == r2 && range.c2 == c2;
        }

        public override int GetHashCode()
        {
            return (r1 << 24) ^ (c1 << 16) ^ (r2 << 8) ^ c2;
        }

        public static bool operator ==(CellRange x, CellRange y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(CellRange x, CellRange y)
        {
            return !x.Equals(y);
        }
    }
}
