using System.Windows.Forms;

namespace C1.Framework
{
    public enum DropDownAlignment
    {
        Default,
        Auto,
        Left,
        Right
    }

    public enum FormSizingMode
    {
        None,
        AdjustPosition,
        AdjustSize
    }

    public interface IDropDownForm
    {
        bool IsDisposed { get; }

        void OpenForm();

        void CloseForm();
    }

    public interface IDropDownOwner
    {
        Control HostControl { get; }

        DropDownAlignment DropDownAlign { get; }

        int GapHeight { get; }

        bool IsRightToLeft { get; }

        bool IsClosing { get; set; }

        IDropDownForm DropDownForm { get; }

        bool StickDropDownToSideBorder { get; }

        void CloseForm();

        Control GetFocusableControl();

        void HandleDropDownClosed();

        void HandleDropDownOpened();

        void OnPostChanges(Element element);
    }
}
