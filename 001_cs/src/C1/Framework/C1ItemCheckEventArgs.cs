using System;
using System.Windows.Forms;

namespace C1.Framework
{
    public class C1ItemCheckEventArgs : EventArgs
    {
        public C1ItemCheckEventArgs(int index, CheckState newValue, CheckState currentValue)
        {
            Index = index;
            NewValue = newValue;
            CurrentValue = currentValue;
        }

        public int Index { get; }

        public CheckState NewValue { get; }

        public CheckState CurrentValue { get; }
    }
}
