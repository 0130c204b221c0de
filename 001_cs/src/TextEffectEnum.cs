namespace C1.Win.FlexGrid
{
    public enum TextEffectEnum
    {
        Flat,
        Raised,
        Inset
    }
}
