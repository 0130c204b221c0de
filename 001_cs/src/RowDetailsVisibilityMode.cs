namespace C1.Win.FlexGrid
{
    public enum RowDetailsVisibilityMode
    {
        Collapsed,
        VisibleWhenSelected
    }
}
