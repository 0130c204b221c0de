using System.Drawing;

namespace C1.Win.FlexGrid.ColumnPicker
{
    internal interface IColumnPickerView
    {
        Size ViewDefaultSize { get; }

        void Initialize(object theme = null);

        void ReleaseResources();
    }
}
