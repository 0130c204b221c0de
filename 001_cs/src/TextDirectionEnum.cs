namespace C1.Win.FlexGrid
{
    public enum TextDirectionEnum
    {
        Normal,
        Up,
        Down,
        None
    }
}
