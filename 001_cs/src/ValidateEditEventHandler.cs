namespace C1.Win.FlexGrid
{
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
}
