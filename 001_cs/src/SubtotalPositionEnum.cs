namespace C1.Win.FlexGrid
{
    public enum SubtotalPositionEnum
    {
        AboveData,
        BelowData
    }
}
