namespace C1.Win.FlexGrid
{
    public partial class GridGlyphs
    {
        internal void m_g()
        {
            ClearCache();
        }
    }
}
