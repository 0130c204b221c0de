using C1.Win.FlexGrid;

internal partial class SelectionManager
{
    internal bool j
    {
        get { return IsSuspended; }
    }

    internal SelectionModeEnum p_a
    {
        get { return SelectionMode; }
    }

    internal bool KeepEditing { get; set; }

    internal bool CanExtendSelection()
    {
        return Mode != SelectionModeEnum.Cell && Mode != SelectionModeEnum.Row && Mode != SelectionModeEnum.Column && Mode != SelectionModeEnum.CheckBox;
    }

    internal void NewRange()
    {
        ClearRanges();
    }

    internal System.Drawing.Point GetCellCursor()
    {
        return GetFocusPoint();
    }

    internal System.Drawing.Point GetAnchor()
    {
        return GetFocusPoint();
    }

    internal CellRange m_m()
    {
        return GetCurrentRange();
    }

    internal bool m_j()
    {
        return IsRangeMode();
    }

    internal void m_y(CellRange range)
    {
        SetLastRange(range);
    }

    internal void m_z(int row, int col)
    {
        ExtendRange(row, col);
    }

    internal void m_aa()
    {
        ClearRanges();
    }

    internal void m_w()
    {
        AddCurrentRange();
    }
}
