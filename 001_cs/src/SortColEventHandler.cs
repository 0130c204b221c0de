namespace C1.Win.FlexGrid
{
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
}
