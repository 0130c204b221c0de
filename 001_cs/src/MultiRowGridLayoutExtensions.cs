internal static class MultiRowGridLayoutExtensions
{
    extension(IMultiRowGrid grid)
    {
        internal bool ColumnResize => grid.HasHeaders;

        internal void UpdateWidthList() => grid.RefreshLayout();
    }
}
