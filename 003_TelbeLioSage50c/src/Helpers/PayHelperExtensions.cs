using C1.Win.FlexGrid;

namespace TelbeLio.Sage50c.Helpers
{
    public static class PayHelperExtensions
    {
        public static void SetDataGridBaseSettings(this PayHelper payHelper, C1FlexGrid grid, bool AllowDragging)
        {
            payHelper.SetDataGridBaseSettings(grid);

            if (grid != null)
                grid.AllowDragging = AllowDragging ? AllowDraggingEnum.Columns : AllowDraggingEnum.None;
        }
    }
}
