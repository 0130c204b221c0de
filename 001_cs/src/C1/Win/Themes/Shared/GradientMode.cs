namespace C1.Win.Themes.Shared
{
    public enum GradientMode
    {
        None,
        Horizontal,
        Vertical,
        DiagonalUp,
        DiagonalDown,
        Radial
    }
}
