using System;
using C1.Win.FlexGrid.Util.Styles;

internal class StyleChangedArgs : EventArgs
{
    internal readonly Style a;

    internal StyleChangedArgs(Style style)
    {
        a = style;
    }
}
