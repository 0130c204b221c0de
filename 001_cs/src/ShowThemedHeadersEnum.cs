namespace C1.Win.FlexGrid
{
    public enum ShowThemedHeadersEnum
    {
        None,
        Rows,
        Columns,
        Both,
        Auto,
        SelectedOnly
    }
}
