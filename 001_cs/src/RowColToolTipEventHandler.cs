namespace C1.Win.FlexGrid
{
    public delegate void RowColToolTipEventHandler(object sender, ToolTipEventArgs e);
}
