namespace C1.Win.FlexGrid
{
    public enum SearchHighlightMode
    {
        None,
        Off,
        All,
        OnlyFirst,
        HighlightMatching,
        NoHighlighting
    }
}
