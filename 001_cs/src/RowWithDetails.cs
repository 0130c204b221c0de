namespace C1.Win.FlexGrid
{
    internal class RowWithDetails : Row
    {
        private DetailRow _detailRow;
        private bool _collapsed = true;

        internal RowWithDetails(RowCollection owner)
            : base(owner)
        {
        }

        internal DetailRow DetailRow
        {
            get { return _detailRow; }
            set
            {
                _detailRow = value;
                if (value != null)
                {
                    value.Parent = this;
                }
            }
        }

        internal bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                if (_collapsed == value)
                {
                    return;
                }
                _collapsed = value;
                if (_detailRow != null)
                {
                    if (value)
                    {
                        _detailRow.DetailCollapse();
                    }
                    else
                    {
                        _detailRow.Collapse();
                    }
                }
                Invalidate();
            }
        }

        internal new bool IsLocked
        {
            get { return IsCollapsed; }
            set
            {
                SetFlag(ChangeFlags.Grouping, value);
                _detailRow?.SetFlag(ChangeFlags.Grouping, value || _collapsed);
                NotifyChange(GridChangedTypeEnum.GridChanged);
            }
        }
    }
}
