namespace C1.Win.FlexGrid
{
    public enum ScrollBarAnnotationType
    {
        Selection,
        ErrorRow,
        FocusedRow,
        HighlightedRow,
        SelectedRow
    }
}
