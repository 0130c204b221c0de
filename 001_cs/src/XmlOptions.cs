using System;

namespace C1.Win.FlexGrid
{
    [Flags]
    public enum XmlOptions
    {
        None = 0,
        Control = 1,
        ColumnInfo = 2,
        RowInfo = 4,
        Styles = 8,
        Ranges = 16,
        Data = 32,
        Maps = 64,
        Images = 128,
        Glyphs = 256,
        Tree = 512,
        All = 1023
    }
}
