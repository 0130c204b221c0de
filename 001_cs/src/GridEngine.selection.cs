/*
 * Tracks the grid's selection: the current range, the row and column objects at its corners, and,
 * in MultiRange mode, a list of extra ranges. SelectRanges and SelectRange route into
 * ApplySelection. ApplySelection finishes editing, checks bounds and raises BeforeSelChange,
 * returning early if IsSuspended is then true. It then stores the new range, raises AfterSelChange
 * and repaints the old and new areas. SelectRow and SetRowSelected work on per-row flags and tree
 * nodes instead, while ClampSelection and ClampIndex keep the selection on the same row and column
 * objects after the collections change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Localization;

/// <summary>
/// Represents a selection within the grid control.
/// </summary>
internal partial class SelectionManager
{
    /// <summary>
    /// Engine whose rows, columns, painter and change notifications every method here uses.
    /// </summary>
    internal GridEngine Owner;

    internal SelectionModeEnum Mode = SelectionModeEnum.Default;

    /// <summary>
    /// The anchor is (r1, c1) and the far corner is (r2, c2), as IsAnchorCell and the ShowCell call
    /// in ApplySelection use them.
    /// </summary>
    internal CellRange CurrentRange;

    /// <summary>
    /// Row and column objects at the corners of CurrentRange, filled by SetCurrentRange and null
    /// for an out-of-range index; ClampIndex uses them to follow the selection when rows or columns
    /// move.
    /// </summary>
    internal RowCol FirstRow = null;
    internal RowCol LastRow = null;
    internal RowCol FirstCol = null;
    internal RowCol LastCol = null;

    // old selection for BeforeSelChange event..
    internal CellRange PreviousRange;
    /// <summary>
    /// Range about to become current; it is set before BeforeSelChange is raised, and SelectRow and
    /// SetRowSelected build their result in it before copying it into CurrentRange.
    /// </summary>
    internal CellRange TargetRange;

    /// <summary>
    /// Checked right after BeforeSelChange is raised: when true, the selection methods return
    /// without changing the selection, unless skipBeforeEvent is passed to ApplySelection or
    /// SelectRanges.
    /// </summary>
    internal bool IsSuspended = false;

    /// <summary>
    /// True while SelectRange or SelectRanges is running ApplySelection.
    /// </summary>
    internal bool IsUpdating = false;

    /// <summary>
    /// Extra ranges of MultiRange mode; ContainsCell tests each of them plus CurrentRange, and
    /// SetLastRange overwrites the last entry as the active range changes.
    /// </summary>
    private List<CellRange> _multiRanges;

    internal SelectionManager(GridEngine owner)
    {
        Owner = owner;
        Mode = SelectionModeEnum.Default;
        // create selection member for the first cell 
        // important: it is created with invalid coordinates
        CurrentRange = new CellRange(Owner, -2, -2);

        // Starts empty, so SetLastRange adds rather than replaces on first use.
        _multiRanges = new List<CellRange>();
    }

    /// <summary>
    /// Setting the mode it already has does nothing; any real change repaints the whole grid.
    /// </summary>
    internal SelectionModeEnum SelectionMode
    {
        get { return Mode; }
        set
        {
            // When leaving ListBox or CheckBox mode, the Data flag is cleared on every row so rows
            // flagged in that mode no longer show as selected.
            if (Mode != value)
            {
                // in ListBox mode all rows are set/resettet to no selected
                if (Mode == SelectionModeEnum.ListBox ||
                    Mode == SelectionModeEnum.CheckBox)
                {
                    var rows = Owner.Rows;
                    for (int r = 0; r < Owner.Rows.Count; r++)
                        rows[r].SetFlag(ChangeFlags.Data, false);
                }

                Mode = value;
                Owner.NotifyChanged(GridChangedTypeEnum.RepaintGrid);
            }
        }
    }

    /// <summary>
    /// Requires MultiRange mode and throws otherwise. Every range is bounds-checked before the list
    /// changes, so one bad range throws with the list untouched. An empty list makes ranges.Last()
    /// throw before the list or current range change.
    /// </summary>
    internal void SelectRanges(C1FlexGridBase fg, IList<CellRange> ranges, bool silent, bool skipBeforeEvent)
    {
        if (SelectionMode != SelectionModeEnum.MultiRange)
        {
            throw new InvalidOperationException(Strings.Errors.SelectionModeIsNotMultiRange);
        }

        // Fire FinishEdit event to be able for user to save changes before changed the selection
        if (fg != null && !fg.FinishEditing())
            return;

        foreach (var range in ranges)
        {
            if (IsOutOfRange(range))
            {
                throw new IndexOutOfRangeException(Strings.Errors.InvalidSelectParam);
            }
        }

        PreviousRange = CurrentRange;
        // The last range becomes the active one; the earlier ranges are only stored and repainted.
        TargetRange = ranges.Last();

        // changed event before
        Owner.NotifyChanged(GridChangedTypeEnum.BeforeSelChange);
        // BeforeSelChange is raised once for the whole batch, and ApplySelection is later called
        // with isMultiRange true so it does not raise it again.
        if (IsSuspended && !skipBeforeEvent)
            return;

        // ClearRanges repaints the old ranges before dropping them, so cells leaving the selection
        // are redrawn.
        ClearRanges();
        _multiRanges.AddRange(ranges);
        
        // The last range is left out here because ApplySelection repaints it.
        foreach (var range in ranges.Take(ranges.Count - 1))
        {
            Owner.NotifyChanged(GridChangedTypeEnum.RepaintRange, range);
        }

        IsUpdating = true;
        ApplySelection(fg, ranges.Last(), silent, skipBeforeEvent, true);
        IsUpdating = false;
    }

    /// <summary>
    /// Single-range entry point; isMultiRange is false, so ApplySelection raises BeforeSelChange
    /// itself.
    /// </summary>
    internal void SelectRange(C1FlexGridBase fg, CellRange value, bool silent, bool skipBeforeEvent)
    {
        IsUpdating = true;
        ApplySelection(fg, value, silent, skipBeforeEvent, false);
        IsUpdating = false;
    }

    /// <summary>
    /// Core selection change, shared by SelectRange and SelectRanges. It validates, raises
    /// BeforeSelChange, stores value as the new current range and then repaints the old and new
    /// areas. The repaint areas are widened to full rows, columns or a union depending on the mode.
    /// </summary>
    internal void ApplySelection(C1FlexGridBase fg, CellRange value, bool silent, bool skipBeforeEvent, bool isMultiRange)
    {

        // nothing to do?
        if (value.Equals(CurrentRange) && Mode != SelectionModeEnum.ListBox)
            return;

        // The bounds check throws before FinishEditing is called, so an invalid range never ends
        // the current edit.
        if (IsOutOfRange(value))
        {
            throw new IndexOutOfRangeException(Strings.Errors.InvalidSelectParam);
        }

        // Fire FinishEdit event to be able for user to save changes before changed the selection
        if (fg != null && !fg.FinishEditing())
            return;

        // validate selection
        if (IsOutOfRange(value))
        {
            value = new CellRange(Owner, -1, -1);
        }

        // ListBox selection changes mark the rows for a pending sort.
        if (Mode == SelectionModeEnum.ListBox)
            Owner.Rows.IsSortPending = true;

        PreviousRange = CurrentRange;
        TargetRange = value;

        // changed event before
        if (!isMultiRange)
        {
            Owner.NotifyChanged(GridChangedTypeEnum.BeforeSelChange);
            if (IsSuspended && !skipBeforeEvent)
                return;
        }

        // Each row's Data flag is set to whether value contains that row; for DateTime, Boolean
        // and Enumeration cell buffers, hidden rows are forced to false. Rows for which SetFlag
        // returns true are tracked by firstRow, lastRow and count.
        if (Mode == SelectionModeEnum.ListBox && !skipBeforeEvent)
        {
            int firstRow = -1, lastRow = -1;
            int count = 0;

            RowCollection rows = Owner.Rows;
            for (int r = 0; r < rows.Count; r++)
            {
                bool set = value.ContainsRow(r);
                if (Owner.Grid.CellBuffer == FieldKind.DateTime ||
                    Owner.Grid.CellBuffer == FieldKind.Boolean ||
                    Owner.Grid.CellBuffer == FieldKind.Enumeration)
                {
                    set = set && Owner.Rows[r].IsVisible;
                }
                if (rows[r].SetFlag(ChangeFlags.Data, set))
                {
                    if (firstRow < 0)
                    {
                        firstRow = r;
                    }

                    lastRow = r;
                    count++;
                }
            }

            // With one or two such rows, each gets its own RowSelected notification so the rows
            // between them are not covered. For example, rows 3 and 9 give two notifications, not
            // one for rows 3 to 9. With zero rows, the else branch sends -1 to -1.
            if (count > 0 && count <= 2)
            {
                Owner.NotifyChanged(GridChangedTypeEnum.RowSelected, firstRow, -1, firstRow, -1);
                if (lastRow != firstRow)
                {
                    Owner.NotifyChanged(GridChangedTypeEnum.RowSelected, lastRow, -1, lastRow, -1);
                }
            }
            else
            {
                Owner.NotifyChanged(GridChangedTypeEnum.RowSelected, firstRow, -1, lastRow, -1);
            }
        }

        // make copy of origin... 
        CellRange oldSel = CurrentRange;
        CellRange newSel = value;

        // selection validation 
        switch (Mode)
        {
            case SelectionModeEnum.ListBox:
            // ListBox row highlighting is handled through RowSelected above, so only the anchor
            // cells are repainted here.
            oldSel = new CellRange(Owner, CurrentRange.r1, CurrentRange.c1);
            newSel = new CellRange(Owner, value.r1, value.c1);
            break;
            case SelectionModeEnum.Row:
            case SelectionModeEnum.RowRange:
            // extend to full width
            {
                // For example, 2 fixed columns out of 10 gives columns 2 to 9 for both repaint
                // areas.
                int left = Owner.Columns.Fixed;
                int right = Owner.Columns.Count - 1;
                oldSel = new CellRange(Owner, CurrentRange.r1, left, CurrentRange.r2, right);
                newSel = new CellRange(Owner, value.r1, left, value.r2, right);
            }
            break;
            case SelectionModeEnum.Column:
            case SelectionModeEnum.ColumnRange:
            // extend to full height
            {
                int top = Owner.Rows.Fixed;
                int bottom = Owner.Rows.Count - 1;
                oldSel = new CellRange(Owner, top, CurrentRange.c1, bottom, CurrentRange.c2);
                newSel = new CellRange(Owner, top, value.c1, bottom, value.c2);
            }
            break;
            default:
            // In the other modes, when the union of old and new is valid, both repaint areas
            // become that one covering rectangle.
            CellRange hullOriginal = CurrentRange.Union(value);
            if (hullOriginal.IsValid)
            {
                oldSel = newSel = hullOriginal;
            }
            break;
        }

        // store the values
        SetCurrentRange(value);
        Owner.Painter.EnsureCurrent(newSel.r1, newSel.c1);
        Owner.NotifyChanged(GridChangedTypeEnum.AfterSelChange);

        // With the CellRange marquee border mode, the old repaint area is inflated by 5 each way.
        if (Owner.Grid.MarqueeStyle.BorderMode == MarqueeBorderMode.CellRange)
        {
            oldSel.Inflate(5, 5);
        }

        Rectangle sRect = Rectangle.Empty;
        if (fg != null)
        {
            sRect = fg.ScrollableRectangle;
        }
        // If neither corner of the area is selected in the grid and the scrollable rectangle is
        // non-empty, the area is trimmed to its overlap with fg.SelectionRange, when that overlap
        // is valid.
        if (fg != null && !fg.IsCellSelected2(oldSel.r1, oldSel.c1) && 
            !fg.IsCellSelected2(oldSel.r2, oldSel.c2)  && sRect.Width > 0 && sRect.Height > 0) {
            CellRange intersection = oldSel.Intersect(fg.SelectionRange);
            if (intersection.IsValid)
            {
                oldSel = intersection;
            }
        }

        // repaint
        Owner.NotifyChanged(GridChangedTypeEnum.RepaintRange, oldSel);
        // A silent change with a grid forces an update and scrolls so the far corner (r2, c2) is
        // visible.
        if (silent && fg != null)
        {
            Owner.NotifyChanged(GridChangedTypeEnum.Update);
            fg.ShowCell(CurrentRange.r2, CurrentRange.c2);
        }

        if (Owner.Grid.MarqueeStyle.BorderMode == MarqueeBorderMode.CellRange)
        {
            newSel.Inflate(5, 5);
        }

        // The same trimming as for oldSel, applied to the new area.
        if (fg != null && !fg.IsCellSelected2(newSel.r1, newSel.c1) &&
            !fg.IsCellSelected2(newSel.r2, newSel.c2) && sRect.Width > 0 && sRect.Height > 0)
        {
            CellRange intersection = newSel.Intersect(fg.SelectionRange);
            if (intersection.IsValid)
            {
                newSel = intersection;
            }
        }

        Owner.NotifyChanged(GridChangedTypeEnum.RepaintRange, newSel);
    }

    /// <summary>
    /// fg must be non-null, because FinishEditing is called on it unconditionally. With rows null,
    /// this selects the single given row. Otherwise it extends the current range to the given row,
    /// with rows listing the rows that stay flagged. The Data flag written to the rows in the new
    /// range is the value of silent.
    /// </summary>
    internal void SelectRow(C1FlexGridBase fg, int row, int col, bool silent, RowCollection rows)
    {
        GridEngine c1f = Owner; 
        RowCollection rs = c1f.Rows;

        // Fire FinishEdit event to be able for user to save changes before changed the selection
        if (!fg.FinishEditing())
            return;

        rs.IsSortPending = true;

        if (rows == null)
        {
            // The target is the current range collapsed to the given row, so handlers of
            // BeforeSelChange see the row about to be selected.
            PreviousRange = TargetRange = CurrentRange;
            TargetRange.r1 = TargetRange.r2 = row;
            // called as SelectionList
            c1f.NotifyChanged(GridChangedTypeEnum.BeforeSelChange);
            if (SkipSelChange(rs))
                return;

            // The old range is repainted before CurrentRange is overwritten.
            c1f.NotifyChanged(GridChangedTypeEnum.RepaintRange, CurrentRange);

            CurrentRange.r1 = CurrentRange.r2 = row;
            // A fixed column index leaves the current column unchanged.
            if (col >= c1f.Columns.Fixed)
                CurrentRange.c1 = CurrentRange.c2 = col;

            LastRow = FirstRow = rs[row];
            rs[row].SetFlag(ChangeFlags.Data, silent);

            c1f.NotifyChanged(GridChangedTypeEnum.RowSelected, CurrentRange);

            // Changed event #2
            c1f.NotifyChanged(GridChangedTypeEnum.AfterSelChange, row, -1);
        }
        else
        {
            int r1 = -1, r2 = -1;
            PreviousRange = TargetRange = CurrentRange;
            // Only r2 moves, so the anchor row r1 stays and the range grows or shrinks toward row.
            TargetRange.r2 = row;
            // called as SelectionList with Ctrl+Click 
            c1f.NotifyChanged(GridChangedTypeEnum.BeforeSelChange);
            if (SkipSelChange(rs))
                return;

            // deselect even if not currently selected
            for (int r = CurrentRange.TopRow; r <= CurrentRange.BottomRow; r++)
                if (!TargetRange.ContainsRow(r))
                {
                    // A row leaving the range keeps its flag only if it is listed in rows; r1 and
                    // r2 collect the span of rows for which SetFlag returned true.
                    bool s = rows.Contains(rs[r]);
                    if (rs[r].SetFlag(ChangeFlags.Data, s))
                    {
                        if (r1 < 0) r1 = r;
                        r2 = r;
                    }
                }

            // CurrentRange is replaced before the second loop, so that loop walks the new range.
            CurrentRange = TargetRange;
            // now select all in my new multi-selection
            for (int r = CurrentRange.TopRow; r <= CurrentRange.BottomRow; r++)
                if (rs[r].SetFlag(ChangeFlags.Data, silent))
                {
                    if (r1 < 0) r1 = r;
                    r2 = r;
                }

            // If SetFlag returned true for no row, r1 and r2 are still -1 in both notifications.
            c1f.NotifyChanged(GridChangedTypeEnum.RowSelected, r1, -1, r2, -1);
            c1f.NotifyChanged(GridChangedTypeEnum.AfterSelChange, r1, -1, r2, -1);

            fg.EnsureCellVisible(row, col, false, true);
        }
    }

    /// <summary>
    /// Writes silent into the Selected property of the affected rows, then rebuilds the current
    /// range from whatever ends up selected. A row index below the fixed count applies the value to
    /// every row, and a node row applies it to itself and the rows GetCollapsedRows yields for it.
    /// </summary>
    internal void SetRowSelected(C1FlexGridBase fg, int row, int col, bool silent)
    {
        // Fire FinishEdit event to be able for user to save changes before changed the selection
        if (!fg.FinishEditing())
            return;

        Owner.Rows.IsSortPending = true;

        PreviousRange = TargetRange = CurrentRange;
        Owner.NotifyChanged(GridChangedTypeEnum.BeforeSelChange);
        if (SkipSelChange(Owner.Rows))
            return;


        if (row < fg.Rows.Fixed)
        {
            //select all rows
            foreach (Row dr in fg.Rows)
            {
                dr.Selected = silent;
            }
        }
        else
        {
            if (fg.Rows[row].IsNode)
            {
                fg.Rows[row].Selected = silent;
                foreach (Row dr in GetCollapsedRows(row))
                {
                    dr.Selected = silent;
                }
            }
            else
            {
                fg.Rows[row].Selected = silent;
                // When selecting, each ancestor node from the row upward is marked selected once
                // all rows below it are selected. For example, a node at row 2 with rows 3 and 4
                // beneath becomes selected when row 4 is selected while row 3 already is.
                if (silent && fg.Rows[row].Node != null)
                {
                    Node n = fg.Rows[row].Node;
                    do
                    {
                        bool select = true;
                        foreach (var item in GetCollapsedRows(n.Row.Index))
                        {
                            if (!item.Selected)
                            {
                                select = false;
                                break;
                            }
                        }
                        if (select)
                            n.Row.Selected = true;
                        n = n.Parent;
                    } while (n != null);
                }
                else if (!silent && fg.Rows[row].Node != null)
                {
                    // Deselecting a row clears Selected on every ancestor node, since none of them
                    // is fully selected any more.
                    Node n = fg.Rows[row].Node;
                    do
                    {
                        n.Row.Selected = false;
                        n = n.Parent;
                    } while (n != null);
                }

                //select or deselect all if the selection finish with ctrl + A.
                if (silent && fg.Rows.Selected.Count == (Owner.Rows.Count - Owner.Rows.Fixed))
                {
                    for (int r = 0; r < Owner.Rows.Fixed; r++)
                        Owner.Rows[r].Selected = true;
                }
                else if (!silent && Owner.Rows.Fixed > 0)
                {
                    for (int r = 0; r < Owner.Rows.Fixed; r++)
                        Owner.Rows[r].Selected = false;
                }
            }
        }

        // r1 becomes the first selected row and r2 the last; both stay -1 when nothing is
        // selected, and columns are set to 0.
        int r1 = -1, r2 = -1;
        for (int r = 0; r < fg.Rows.Count; r++)
        {
            if (fg.Rows[r].Selected)
            {
                if (r1 == -1)
                    r1 = r;
                if (r > r2)
                    r2 = r;
            }
        }
        TargetRange.r1 = r1;
        TargetRange.c1 = 0;
        TargetRange.r2 = r2;
        TargetRange.c2 = 0;
        CurrentRange = TargetRange;
        Owner.NotifyChanged(GridChangedTypeEnum.RowSelected, r1, 0, r2, 0);
        Owner.NotifyChanged(GridChangedTypeEnum.AfterSelChange, r1, 0, r2, 0);

        fg.Invalidate();
    }

    /// <summary>
    /// Used right after BeforeSelChange: when suspended, the pending sort flag set earlier is
    /// cleared and the caller returns.
    /// </summary>
    private bool SkipSelChange(RowCollection rows)
    {
        if (IsSuspended)
        {
            rows.IsSortPending = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// In column 0 of a fixed row this is true only when every row, fixed rows included, is
    /// selected. In column 0 of a node row it is true when every non-node row below is selected,
    /// which includes the case of no such rows. Other cells use the row's own Selected flag.
    /// </summary>
    internal bool IsCellSelected(int r, int c)
    {
        if (c == 0 && Owner.Rows.Fixed > r)
        {
            return (Owner.Rows.Selected.Count == Owner.Rows.Count);
        }
        else if (c == 0 && Owner.Rows[r].IsNode)
        {
            foreach (var item in GetCollapsedRows(r))
            {
                if (!item.IsNode && !item.Selected)
                    return false;
            }
            return true;
        }
        else
        {
            return Owner.Rows[r].Selected;
        }
    }

    /// <summary>
    /// True only for a mix: in column 0 of a fixed row, when some but not all rows are selected; in
    /// column 0 of a node row, when some but not all non-node rows below are selected. For example,
    /// with 3 such rows, 1 selected gives true, while 0 or 3 give false.
    /// </summary>
    internal bool IsPartiallySelected(int r, int c)
    {
        if (c == 0 && r < Owner.Rows.Fixed)
        {
            return Owner.Rows.Selected.Count != 0 && (Owner.Rows.Selected.Count != Owner.Rows.Count);
        }
        else if (c == 0 && Owner.Rows[r].IsNode)
        {
            int countCollapsedRows = 0;
            int countSelectedCollapsedRows = 0;

            foreach (var item in GetCollapsedRows(r))
            {
                if (!item.IsNode)
                {
                    if (item.Selected)
                    {
                        countSelectedCollapsedRows++;
                    }
                    countCollapsedRows++;
                }
            }

            if (countCollapsedRows == 0)
                return false;
            else if (countSelectedCollapsedRows == countCollapsedRows)
                return false;
            else if (countSelectedCollapsedRows == 0)
                return false;
            else
                return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Fixed cells never count. Each mode tests CurrentRange in its own way: Cell, Row and Column
    /// modes test only the anchor index. If the mode test fails, an in-range cell still counts when
    /// its row or column is marked Selected.
    /// </summary>
    internal bool ContainsCell(int r, int c)
    {
        if (Owner.IsFixedCell(r, c)) return false;

        switch (Mode)
        {
            case SelectionModeEnum.Cell:
            {
                if (r == CurrentRange.r1 && c == CurrentRange.c1)
                    return true;
            }
            break;
            case SelectionModeEnum.CellRange:
            {
                if (CurrentRange.Contains(r, c))
                    return true;
            }
            break;
            case SelectionModeEnum.Default:
            {
                if (CurrentRange.Contains(r, c))
                    return true;
            }
            break;
            case SelectionModeEnum.Row:
            {
                if (r == CurrentRange.r1)
                    return true;
            }
            break;
            case SelectionModeEnum.RowRange:
            {
                if (CurrentRange.ContainsRow(r))
                    return true;
            }
            break;
            case SelectionModeEnum.Column:
            {
                if (c == CurrentRange.c1)
                    return true;
            }
            break;
            case SelectionModeEnum.ColumnRange:
            {
                if (CurrentRange.ContainsCol(c))
                    return true;
            }
            break;
            case SelectionModeEnum.MultiRange:
            {
                // Stored multi-ranges are tested first, then the active CurrentRange.
                foreach (CellRange sel in _multiRanges)
                {
                    if (sel.Contains(r, c))
                    {
                        return true;
                    }
                }
                if (CurrentRange.Contains(r, c))
                {
                    return true;
                }
            }
            break;
        }
        // This fallback runs in every mode, so rows or columns marked Selected count even outside
        // CurrentRange.
        if (r < Owner.Rows.Count && c < Owner.Columns.Count && 
            (Owner.Rows[r].Selected || Owner.Columns[c].Selected))
            return true;
        return false;
    }

    /// <summary>
    /// False only for Cell, Row and Column; every other mode, including ListBox and MultiRange,
    /// counts as a range mode.
    /// </summary>
    internal bool IsRangeMode()
    {
        switch (Mode)
        {
            case SelectionModeEnum.Cell:
            case SelectionModeEnum.Row:
            case SelectionModeEnum.Column:
            return false;
            default:
            return true;
        }
    }

    internal bool IsAnchorCell(int r, int c)
    {
        return r == CurrentRange.r1 && c == CurrentRange.c1;
    }

    internal bool IsAnchorHidden()
    {
        return (!Owner.IsCellOutOfRange(CurrentRange.r1, CurrentRange.c1));
    }



    internal CellRange GetCurrentRange()
    {
        return CurrentRange;
    }


    /// <summary>
    /// Read-only view over the live list, so later changes show through it.
    /// </summary>
    internal IList<CellRange> GetRanges()
    {
        return _multiRanges.AsReadOnly();
    }
	
    /// <summary>
    /// Column modes widen the rows to Fixed through Count - 1, while Row, RowRange and ListBox
    /// widen the columns the same way; other modes return the current range as is.
    /// </summary>
    internal CellRange GetFullSelectionRange()
    {
        var newRange = GetCurrentRange();
        switch (Mode)
        {
            case SelectionModeEnum.Column:
            case SelectionModeEnum.ColumnRange:
                newRange.r1 = Owner.Rows.Fixed;
                newRange.r2 = Owner.Rows.Count - 1;
                break;
            case SelectionModeEnum.Row:
            case SelectionModeEnum.RowRange:
            case SelectionModeEnum.ListBox:
                newRange.c1 = Owner.Columns.Fixed;
                newRange.c2 = Owner.Columns.Count - 1;
                break;
        }
        return newRange;
    }


    internal Point GetFocusPoint()
    {
        // X is the anchor column and Y the anchor row.
        return new Point(CurrentRange.c1, CurrentRange.r1);
    }

    /// <summary>
    /// Indices down to -2 pass, matching the -2 placeholder set in the constructor; the upper limit
    /// is Count - 1. For example, with 5 rows, r = 4 passes and r = 5 fails.
    /// </summary>
    internal bool IsOutOfRange(CellRange range)
    {
        if (range.r1 < -2 || range.c1 < -2 || range.r2 < -2 || range.c2 < -2)
        {
            return true;
        }

        int cnt = Owner.Rows.Count - 1;
        if (range.r1 > cnt || range.r2 > cnt)
        {
            return true;
        }

        cnt = Owner.Columns.Count - 1;
        if (range.c1 > cnt || range.c2 > cnt)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Runs each corner through ClampIndex, which follows the cached row or column object. If any
    /// corner changed, SelectRange is called with no grid, so there is no FinishEditing or
    /// scrolling, and with skipBeforeEvent true.
    /// </summary>
    internal void ClampSelection(GridChangedTypeEnum why)
    {
        TargetRange = PreviousRange = CurrentRange;
        int r1 = TargetRange.r1;
        ClampIndex(Owner.Rows, ref r1, ref FirstRow);
        TargetRange.r1 = r1;

        int r2 = TargetRange.r2;
        ClampIndex(Owner.Rows, ref r2, ref LastRow);
        TargetRange.r2 = r2;

        int c1 = TargetRange.c1;
        ClampIndex(Owner.Columns, ref c1, ref FirstCol);
        TargetRange.c1 = c1;

        int c2 = TargetRange.c2;
        ClampIndex(Owner.Columns, ref c2, ref LastCol);
        TargetRange.c2 = c2;

        if (!TargetRange.Equals(PreviousRange))
        {
            SelectRange(null, TargetRange, false, true);
            CurrentRange = TargetRange;
        }
    }

    /// <summary>
    /// Cases in order: -1 clears rc. An index inside the fixed area moves to the first scrollable
    /// item when one exists. An index still pointing at rc is kept. Otherwise the index follows rc
    /// if it now sits at a scrollable position. For example, a row object at 7 followed by an
    /// insert at 3 moves the index to 8.
    /// </summary>
    internal void ClampIndex(RowColCollection rowcol, ref int rowIndex, ref RowCol rc)
    {
        if (rowIndex == -1)
        {
            rc = null;
        }
        else if (rowIndex < rowcol.Fixed && rowcol.Count > rowcol.Fixed)
        {
            rowIndex = rowcol.Fixed;
            rc = rowcol[rowIndex];
        }
        else if (rowIndex >= 0 && rowIndex < rowcol.Count && rowcol[rowIndex] == rc)
        {
            return;
        }
        else if (rc != null && rowcol.Count >= rowcol.Fixed)
        {
            int oldIndex = rowcol.ItemList.IndexOf(rc);
            if (oldIndex > -1 && oldIndex >= rowcol.Fixed)
            {
                rowIndex = oldIndex;
                return;
            }
        }

        // A too-large index is clamped to the last item, or becomes -2 if that is fixed. For
        // example, 6 rows with 1 fixed turns index 9 into 5.
        if (rowIndex >= rowcol.Count)
        {
            rowIndex = rowcol.Count - 1;

            if (rowIndex < rowcol.Fixed)
            {
                rowIndex = -2;
            }
        }

        // rc is re-read from the final index, or null when the index is negative.
        rc = rowIndex > -1 ? rowcol[rowIndex] : null;
    }

    internal void ResetRowRefs()
    {
        FirstRow = LastRow = null;
    }

    /// <summary>
    /// Only in ListBox mode, and only when the rows differ, moves the Data flag from oldRow to
    /// newRow.
    /// </summary>
    internal void MoveListBoxSelection(int oldRow, int newRow)
    {
        // unselect old row - in special ListBox selection mode
        if (this.Mode == SelectionModeEnum.ListBox && oldRow != newRow)
        {
            Owner.Rows[oldRow].SetFlag(ChangeFlags.Data, false);
            Owner.Rows[newRow].SetFlag(ChangeFlags.Data, true);
        }
    }

    /// <summary>
    /// Stores the range and caches the row and column objects at its corners, null when an index is
    /// out of range; ClampIndex relies on these to track the selection.
    /// </summary>
    internal void SetCurrentRange(CellRange value)
    {
        CellRange cr = this.CurrentRange = value;

        FirstRow = Owner.IsRowOutOfRange(cr.r1) ? null : Owner.Rows[cr.r1];
        LastRow = Owner.IsRowOutOfRange(cr.r2) ? null : Owner.Rows[cr.r2];
        FirstCol = Owner.IsColumnOutOfRange(cr.c1) ? null : Owner.Columns[cr.c1];
        LastCol = Owner.IsColumnOutOfRange(cr.c2) ? null : Owner.Columns[cr.c2];
    }

    /// <summary>
    /// Requires MultiRange mode; it skips the add when the last stored range already equals
    /// CurrentRange, so repeated calls do not stack duplicates.
    /// </summary>
    internal void AddCurrentRange()
    {
        if (SelectionMode != SelectionModeEnum.MultiRange)
        {
            throw new InvalidOperationException(Strings.Errors.SelectionModeIsNotMultiRange);
        }
        if (_multiRanges.Count > 0 && _multiRanges.Last() == CurrentRange)
        {
            return;
        }

        _multiRanges.Add(CurrentRange);
    }

    internal void SyncLastRange()
    {
        SetLastRange(CurrentRange);
    }

    /// <summary>
    /// Replaces the last stored range, or adds range if the list is empty.
    /// </summary>
    internal void SetLastRange(CellRange range)
    {
        if (_multiRanges.Count > 0)
        {
            _multiRanges[_multiRanges.Count - 1] = range;
        }
        else
        {
            _multiRanges.Add(range);
        }
    }

    /// <summary>
    /// Builds a range from the anchor (r1, c1) to bottomRow as its r2 and topRow as its c2, and
    /// stores it as the last multi-range; CurrentRange is not changed and nothing is repainted.
    /// </summary>
    internal void ExtendRange(int bottomRow, int topRow)
    {
        CellRange selecedRange = new CellRange(Owner, CurrentRange.r1, CurrentRange.c1, bottomRow, topRow);
        SetLastRange(selecedRange);
    }

    internal void ClearRanges()
    {
        foreach (var item in _multiRanges)
        {
            Owner.NotifyChanged(GridChangedTypeEnum.RepaintRange, item);
        }
        _multiRanges.Clear();
    }

    /// <summary>
    /// Lazily yields the rows following parentIndex while each has a node that belongs to the
    /// parent row or sits at a deeper level, and stops at the first row that does not. An index
    /// past the end yields nothing, and a parent without a node counts as level 0. For example, a
    /// level-1 parent at row 2 with rows 3 and 4 at level 2 and row 5 at level 1 yields rows 3 and
    /// 4.
    /// </summary>
    private IEnumerable<Row> GetCollapsedRows(int parentIndex)
    {
        if (Owner.Rows.Count <= parentIndex)
            yield break;

        Row row = Owner.Rows[parentIndex];
        int parentLevel = row.Node == null ? 0 : row.Node.Level;
        for (int index = parentIndex + 1; index < Owner.Rows.Count; index++)
        {
            Node node = Owner.Rows[index].Node;
            if (node != null && (node.Row == row || node.Level > parentLevel))
            {
                yield return Owner.Rows[index];
            }
            else
            {
                yield break;
            }
        }
    }
}
