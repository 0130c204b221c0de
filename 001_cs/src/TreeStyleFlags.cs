using System;

namespace C1.Win.FlexGrid
{
    [Flags]
    public enum TreeStyleFlags
    {
        None = 0,
        Lines = 1,
        Symbols = 2,
        ButtonBar = 4,
        Leaf = 8,
        Columns = 16,
        Simple = Lines | Symbols,
        Complete = Simple | Leaf
    }
}
