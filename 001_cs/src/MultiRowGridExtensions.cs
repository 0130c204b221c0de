using C1.Win.FlexGrid;

internal static class MultiRowGridExtensions
{
    extension(IMultiRowGrid grid)
    {
        internal bool p_b => grid.IsEditable;

        internal bool p_c => grid.IsSorted;

        internal bool IsActive => grid.HasHeaders;

        internal int p_e => grid.RowCount;

        internal bool kvs(int row, int col) => grid.IsCellMerged(row, col);

        internal int m_t(int row, int col) => grid.GetCellIndex(row, col);

        internal bool m_p(int row, int col) => grid.IsCellMerged(row, col);

        internal CellRange m_u(int row, int col) => grid.GetCellRange(row, col);
    }
}
