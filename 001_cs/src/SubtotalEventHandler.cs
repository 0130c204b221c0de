namespace C1.Win.FlexGrid
{
    public delegate void SubtotalEventHandler(object sender, SubtotalEventArgs e);
}
