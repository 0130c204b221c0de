namespace C1.Framework
{
    public enum GradientMode
    {
        None,
        Horizontal,
        Vertical,
        DiagonalUp,
        DiagonalDown,
        Path
    }
}
