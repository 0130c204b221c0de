using System;

namespace C1.Win.FlexGrid
{
    [Flags]
    public enum PrintGridFlags
    {
        None = 0,
        ActualSize = 1,
        FitToPageWidth = 2,
        FitToPage = 4,
        ShowPreviewDialog = 8
    }
}
