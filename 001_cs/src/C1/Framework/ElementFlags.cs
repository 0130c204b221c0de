using System;

namespace C1.Framework
{
    [Flags]
    public enum ElementFlags
    {
        None = 0,
        Hot = 0x1,
        Pressed = 0x2,
        Focused = 0x4,
        Disabled = 0x8,
        Checked = 0x10,
        Dirty = 0x20,
        Hidden = 0x40,
        Focusable = 0x80,
        AutoWidth = 0x100,
        AutoHeight = 0x200,
        CenterHorizontally = 0x400,
        CenterVertically = 0x800,
        RightToLeft = 0x1000,
        ShowFocusRectangle = 0x2000
    }
}
