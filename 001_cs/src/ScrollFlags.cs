using System;

namespace C1.Win.FlexGrid
{
    [Flags]
    public enum ScrollFlags
    {
        None = 0,
        AlwaysVisible = 1,
        DelayedScroll = 2,
        ShowScrollTips = 4
    }
}
