// Stands in for the Sage 50c extender event arguments (S50cBL22.ExtenderEventArgs)
using System;

namespace S50cBL22
{
    public delegate void ExtenderEventHandler(object Sender, ExtenderEventArgs e);

    public class ExtenderEventArgs : EventArgs
    {
        public ExtenderEventArgs(object data)
        {
            this.data = data;
            result = new ExtendedEventResult();
        }

        public object data { get; }

        public ExtendedEventResult result { get; set; }
    }
}
