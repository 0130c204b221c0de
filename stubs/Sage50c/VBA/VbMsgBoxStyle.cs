// Stands in for the VBA runtime's message-box styles (VBA.VbMsgBoxStyle)
using System;

namespace VBA
{
    [Flags]
    public enum VbMsgBoxStyle
    {
        vbOKOnly = 0,
        OKOnly = 0,
        vbYesNoCancel = 3,
        vbYesNo = 4,
        vbCritical = 16,
        vbExclamation = 48,
        vbInformation = 64
    }
}
