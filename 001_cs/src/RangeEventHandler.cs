namespace C1.Win.FlexGrid
{
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);
}
