using System;
using System.Drawing;

namespace C1.Win.Util
{
    public class BoundsChangedEventArgs : EventArgs
    {
        public BoundsChangedEventArgs(Rectangle oldValue, Rectangle newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public Rectangle OldValue { get; }

        public Rectangle NewValue { get; }
    }
}
