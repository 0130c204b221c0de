using System;

namespace C1.Win.FlexGrid
{
    [Flags]
    public enum StyleElementFlags
    {
        None = 0,
        Font = 0x1,
        BackColor = 0x2,
        ForeColor = 0x4,
        Margins = 0x8,
        Border = 0x10,
        TextAlign = 0x20,
        TextEffect = 0x40,
        ImageAlign = 0x80,
        ImageSpacing = 0x100,
        Trimming = 0x200,
        WordWrap = 0x400,
        Display = 0x800,
        Format = 0x1000,
        EditMask = 0x2000,
        ComboList = 0x4000,
        ImageMap = 0x8000,
        DataType = 0x10000,
        DataMap = 0x20000,
        TextDirection = 0x40000,
        BackgroundImage = 0x80000,
        BackgroundImageLayout = 0x100000,
        UserData = 0x200000,
        Editor = 0x400000,
        SearchBackColor = 0x800000,
        All = 0xFFFFFF
    }
}
