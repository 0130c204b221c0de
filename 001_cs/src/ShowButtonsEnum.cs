namespace C1.Win.FlexGrid
{
    public enum ShowButtonsEnum
    {
        WithFocus,
        Always,
        Inherit,
        Never,
        WhenEditing
    }
}
