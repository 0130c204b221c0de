namespace C1.Win.FlexGrid
{
    public enum VisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Silver,
        Office2007Black,
        Office2010Blue,
        Office2010Silver,
        Office2010Black,
        Default
    }
}
