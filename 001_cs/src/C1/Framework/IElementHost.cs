using System.Windows.Forms;

namespace C1.Framework
{
    public interface IElementHost
    {
        Control Control { get; }

        int DeviceDpi { get; }

        Element FocusedElement { get; }

        void InvalidateElement(Element element);

        void FocusElement(Element element);
    }
}
