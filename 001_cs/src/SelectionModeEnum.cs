namespace C1.Win.FlexGrid
{
    public enum SelectionModeEnum
    {
        Default,
        Cell,
        CellRange,
        Row,
        RowRange,
        Column,
        ColumnRange,
        ListBox,
        MultiRange,
        CheckBox
    }
}
