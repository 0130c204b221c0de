namespace C1.Win.FlexGrid
{
    public delegate IC1FlexGridRowDetail RowDetailProvider(C1FlexGrid parentGrid, int rowIndex);
}
