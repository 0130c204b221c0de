namespace C1.Win.FlexGrid
{
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
}
