using C1.Win.FlexGrid;

internal static class ColumnFilterManagerExtensions
{
    internal static IC1ColumnFilter m_b(this ColumnFilterManager manager, int col)
    {
        return manager.GetColumnFilter(col);
    }

    internal static void m_c(this ColumnFilterManager manager, HitTestInfo hitTest)
    {
        manager.ShowFilterEditor(hitTest);
    }
}
