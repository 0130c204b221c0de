using System;

namespace C1.Win.FlexGrid
{
    [Flags]
    public enum SortFlags
    {
        None = 0,
        Ascending = 1,
        Descending = 2,
        AsDisplayed = 4,
        IgnoreCase = 8,
        UseColSort = 16
    }
}
