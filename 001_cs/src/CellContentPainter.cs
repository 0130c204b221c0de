using System.Collections.Generic;
using System.Drawing;
using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util.Styles;

partial class CellContentPainter
{
    internal bool ShouldFormat(int row, int col)
    {
        return !_owner.IsCellOutOfRange(row, col) && !_owner.IsFixedCell(row, col) && _owner.Columns[col].Name.Length > 0;
    }

    internal void ApplyFormatting(OwnerDrawCellEventArgs e, ItemFormattingEventArgs args)
    {
        if (args.Style != null)
        {
            DrawCellStyle(e, args);
            e.Handled = true;
        }
    }

    internal int MeasureFormatting(ItemFormattingEventArgs args, Style style, Rectangle rc)
    {
        return MeasureIconWidth(args, style, rc);
    }

    internal object GetValue(int row, string fieldName)
    {
        return GetCellValueByName(row, fieldName);
    }

    internal IEnumerable<string> GetFieldNames()
    {
        return GetColumnNames();
    }
}
