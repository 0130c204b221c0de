// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Interfaces.IChildWindow, a host window holding an extender panel).
using S50cBL22;
using VBRUN;

namespace SmartFramework.Sage50c.Interfaces
{
    public interface IChildWindow
    {
        string Caption { get; set; }

        FormBorderStyleConstants BorderStyle { get; set; }

        FormWindowStateConstants WindowState { get; set; }

        EditStateType EditState { get; set; }

        string IDFieldCaption { get; set; }

        string IDFieldValue { get; set; }

        bool IDFieldVisible { get; set; }

        bool SearchButtonVisible { get; set; }

        bool NavigationButtonsVisible { get; set; }

        void Init(IChildPanel panel);

        void SetClientArea(int width, int height);

        void CenterOnScreen();

        void Show();

        IChildWindow GetNewInstance();
    }
}
