namespace C1.Win.FlexGrid
{
    public delegate void UnboundValueEventHandler(object sender, UnboundValueEventArgs e);
}
