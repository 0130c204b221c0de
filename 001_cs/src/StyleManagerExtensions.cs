using C1.Win.FlexGrid;

internal static class StyleManagerExtensions
{
    internal static void m_e(this StyleManager manager)
    {
        manager.Reset();
    }

    internal static void m_k(this StyleManager manager, ReflectiveThemeReader reader, CellStyle parentStyle)
    {
        manager.LoadStyles(reader, parentStyle);
    }
}
