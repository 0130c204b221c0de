/*
 * Builds the picker's list of grid columns and drives a presenter through IColumnPickerPresenter
 * calls. LoadColumns must run first: it fills Columns and PickerItems in step, one
 * ColumnPickerItem per grid column except index 0. FilterColumns then walks Columns and consults
 * HiddenColumns, which is derived from each item's Visible flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.ColumnPicker;

class ColumnPickerController
{
    IColumnPickerPresenter _owner;
    C1FlexGridBase _grid;
    private List<Column> _allColumnData;
    private List<ColumnPickerItemBase> _allColumnPickerData;

    internal List<Column> Columns { get => _allColumnData; private set => _allColumnData = value; }
    internal List<ColumnPickerItemBase> PickerItems { get => _allColumnPickerData; private set => _allColumnPickerData = value; }
    internal IEnumerable<Column> HiddenColumns
    {
        get
        {
            // Deferred query, so it is re-run on each use and reflects the item flags at that
            // moment; the cast assumes every item is a ColumnPickerItem.
            return from x in PickerItems where x.Visible == false select ((ColumnPickerItem)x).Column;
        }
    }

    internal ColumnPickerController(IColumnPickerPresenter owner, C1FlexGridBase gridBase)
    {
        this._owner = owner;
        this._grid = gridBase;
    }

    internal void LoadColumns()
    {
        if (_grid.ColumnPickerInfo.SearchMode != ColumnPickerSearchMode.None)
        {
            _owner.Show();
        }

        Columns = new List<Column>();
        PickerItems = new List<ColumnPickerItemBase>();
        // Count minus one matches the number of items added below when column 0 is skipped, e.g. 5
        // grid columns give 4.
        _owner.SetColumnIndex(_grid.Cols.Count - 1);
        foreach (Column item in _grid.Cols)
        {
            if (item.Index == 0) { continue; }

            Columns.Add(item);
            PickerItems.Add(new ColumnPickerItem(item));

            _owner.MoveColumn(item);
        }
    }

    internal void ToggleColumnVisible(Column col)
    {
        // Flips the grid column's own Visible, not the picker item's flag.
        col.Visible = !col.Visible;
    }

    internal void FilterColumns(string text)
    {
        // Limits the HideColumn call to the first matching column of each call.
        bool scrollout = false;
        foreach (var item in this.Columns)
        {
            if (!HiddenColumns.Contains(item))
            {
                // Blank or whitespace-only text marks every column not in HiddenColumns as not
                // visible.
                if (text.Trim().Length == 0)
                {
                    _owner.SetColumnVisible(item, false);
                }
                else if (item.Caption.IndexOf(text.Trim(), StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    _owner.SetColumnVisible(item, true);
                    if (!scrollout)
                    {
                        _owner.HideColumn(item);
                        scrollout = true;
                    }
                }
                else
                {
                    _owner.SetColumnVisible(item, false);
                }
            }
        }
    }
}
