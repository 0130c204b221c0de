namespace C1.Win.FlexGrid
{
    public enum ShowSortPositionEnum
    {
        None,
        Auto,
        Top,
        Right
    }
}
