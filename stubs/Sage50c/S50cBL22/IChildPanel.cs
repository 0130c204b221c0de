// Stands in for the Sage 50c child panel an extender shows inside a host window (S50cBL22.IChildPanel / _IChildPanel)
using stdole;

namespace S50cBL22
{
    public interface _IChildPanel
    {
        string Title { get; }

        string Description { get; }

        int Handler { get; }

        StdPicture Picture { get; }

        void SetSize(float Width, float Height);

        void SetBackcolor(int value);

        void SetFocus();

        bool OnMenuItem(string MenuItemID);

        bool CheckIDValue(string value);

        bool BeforeOk();

        bool BeforeCancel();
    }

    public interface IChildPanel : _IChildPanel
    {
    }
}
