namespace C1.Framework
{
    public enum Alignment
    {
        Near = 0,
        Left = Near,
        Top = Near,
        Center = 1,
        Far = 2,
        Right = Far,
        Bottom = Far,
        Spread = 3,
        Stretch = 4
    }
}
