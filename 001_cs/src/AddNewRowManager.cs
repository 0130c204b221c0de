using System.Windows.Forms;
using C1.Win.FlexGrid;

internal class AddNewRowManager
{
    private readonly GridEngine _grid;
    private bool _allowAddNew;
    private bool _layoutDirty;
    private bool _pushing;

    internal AddNewRowManager(GridEngine grid)
    {
        _grid = grid;
        AddedIndex = -1;
    }

    internal bool AllowAddNew
    {
        get { return _allowAddNew; }
        set
        {
            if (_allowAddNew != value)
            {
                _allowAddNew = value;
                PushNewRow();
            }
        }
    }

    internal bool AllowDelete { get; set; }

    internal int AddedIndex { get; private set; }

    internal bool HasAddedItem { get; private set; }

    internal bool IsEditing { get; private set; }

    internal int EditRow
    {
        get { return AddedIndex; }
    }

    internal bool AllowFinish { get; private set; }

    private C1FlexGridBase Grid
    {
        get { return _grid.Grid; }
    }

    internal bool IsActive()
    {
        RowCollection rows = _grid.Rows;
        return _allowAddNew && rows.Count > rows.Fixed && rows[rows.Count - 1].IsNew;
    }

    internal void PushNewRow()
    {
        // adding or removing the template row raises GridChanged, which asks for the template row again
        if (_pushing)
        {
            return;
        }
        _pushing = true;
        try
        {
            RowCollection rows = _grid.Rows;
            bool hasTemplate = rows.Count > rows.Fixed && rows[rows.Count - 1].IsNew;
            if (_allowAddNew && !hasTemplate)
            {
                // the template row is the grid's own, never the data source's (ChangeFlags.Merging marks IsNew)
                rows.InsertRowWithOptions(rows.Count, false, ChangeFlags.Merging, 0);
            }
            else if (!_allowAddNew && hasTemplate)
            {
                rows.Remove(rows.Count - 1);
            }
        }
        finally
        {
            _pushing = false;
        }
    }

    internal void UpdateNewRow()
    {
        PushNewRow();
    }

    internal bool BeginEdit(int row, int col)
    {
        if (_grid.IsRowOutOfRange(row) || !_grid.Rows[row].IsNew)
        {
            return true;
        }
        var args = new RowColEventArgs(row, col);
        Grid.OnBeforeAddRow(args);
        if (args.Cancel)
        {
            return false;
        }
        AllowFinish = true;
        try
        {
            _grid.Rows[row].SetFlag(ChangeFlags.Merging, false);
            if (_grid.IsBound())
            {
                _grid.DataSource.AddRow(row);
            }
            AddedIndex = row;
            HasAddedItem = true;
            IsEditing = true;
            PushNewRow();
        }
        finally
        {
            AllowFinish = false;
        }
        Grid.OnAfterAddRow(new RowColEventArgs(row, col));
        return true;
    }

    internal void EndEdit(int row, int col)
    {
        if (IsEditing && row == AddedIndex)
        {
            IsEditing = false;
            if (_grid.IsBound())
            {
                _grid.DataSource.CommitPendingEdit();
            }
        }
    }

    internal void CancelEdit(bool discard)
    {
        if (!IsEditing)
        {
            return;
        }
        IsEditing = false;
        if (discard && AddedIndex >= 0 && !_grid.IsRowOutOfRange(AddedIndex))
        {
            if (_grid.IsBound())
            {
                _grid.DataSource.ItemManager?.CancelCurrentEdit();
            }
            else
            {
                _grid.Rows.Remove(AddedIndex);
            }
            AddedIndex = -1;
            HasAddedItem = false;
        }
    }

    internal void m_e(int row, int col)
    {
        if (!_grid.IsRowOutOfRange(row) && _grid.Rows[row].IsNew)
        {
            BeginEdit(row, col);
        }
        else
        {
            EndEdit(row, col);
        }
    }

    internal void m_j()
    {
        PushNewRow();
    }

    internal void SetMultiRowIndex(int row, int col)
    {
        AddedIndex = row;
    }

    internal void EnsureCurrent(int row, int col)
    {
        if (IsEditing && row != AddedIndex)
        {
            EndEdit(AddedIndex, col);
        }
    }

    internal bool ProcessKeyEditKeyDown(C1FlexGridBase grid, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape && IsEditing && grid.Row == AddedIndex)
        {
            CancelEdit(true);
            return true;
        }
        return false;
    }

    internal void InvalidateLayout()
    {
        _layoutDirty = true;
    }

    internal void ResizeEditor()
    {
        if (_layoutDirty)
        {
            _layoutDirty = false;
            PushNewRow();
        }
    }

    internal void ResetBindings()
    {
        Reset();
        PushNewRow();
    }

    internal void Reset()
    {
        AddedIndex = -1;
        HasAddedItem = false;
        IsEditing = false;
    }
}
