using System;

namespace C1.Framework
{
    public class ButtonElement : Element
    {
        public ButtonElement()
            : this(null)
        {
        }

        public ButtonElement(Style style)
            : base(style)
        {
            Focusable = true;
            AutoWidth = true;
            AutoHeight = true;
        }
    }
}
