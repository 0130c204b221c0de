using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    internal class DetailRow : Row
    {
        private IC1FlexGridRowDetail _detail;
        private int _initialSize = -1;

        internal DetailRow(RowCollection owner)
            : base(owner)
        {
            SetFlag(ChangeFlags.Grouping, true);
        }

        internal RowWithDetails Parent { get; set; }

        internal void Collapse()
        {
            var grid = OwnerGrid.Grid as C1FlexGrid;
            int index = Index;
            if (grid == null || index < 0)
            {
                return;
            }
            if (_detail == null && grid.RowDetailProvider != null)
            {
                _detail = grid.RowDetailProvider(grid, index - 1);
                if (_detail is Control control)
                {
                    grid.Controls.Add(control);
                }
                _detail?.Setup(grid, index - 1);
            }
            SetFlag(ChangeFlags.Grouping, false);
            if (_detail != null)
            {
                Rectangle rc = grid.GetCellRectDisplay(index, grid.Cols.Fixed, false, false);
                _detail.UpdateSize(grid, index - 1, new Size(grid.ClientSize.Width, rc.Height));
                if (_detail is Control control)
                {
                    if (Size < 0)
                    {
                        ((RowCol)this).Size2 = control.Height;
                        _initialSize = Size;
                    }
                    control.Bounds = new Rectangle(0, rc.Y, grid.ClientSize.Width, Size);
                    control.Visible = true;
                }
            }
            NotifyChange(GridChangedTypeEnum.GridChanged);
        }

        internal void DetailCollapse()
        {
            SetFlag(ChangeFlags.Grouping, true);
            if (_detail is Control control)
            {
                control.Visible = false;
            }
            NotifyChange(GridChangedTypeEnum.GridChanged);
        }

        internal bool IsDetailHeightChanged()
        {
            return _initialSize >= 0 && Size != _initialSize;
        }

        internal void UnbindRows()
        {
            var grid = parent?.Owner?.Grid as C1FlexGrid;
            if (_detail != null && grid != null)
            {
                _detail.Removing(grid, Index - 1);
                if (_detail is Control control)
                {
                    grid.Controls.Remove(control);
                    control.Dispose();
                }
            }
            _detail = null;
        }
    }
}
