using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util.Styles;
using WF = System.Windows.Forms;

internal partial class GridEngine
{
    internal GridTree p_a
    {
        get { return Tree; }
    }

    internal GridTree OutlineNodes
    {
        get { return Tree; }
    }

    internal ExpressionEditorBridge p_c
    {
        get { return Subtotals; }
    }

    internal ExpressionEditorBridge GridFunctions
    {
        get { return Subtotals; }
    }

    internal IMultiRowGrid p_e
    {
        get { return Binder; }
    }

    internal HoverMode p_m
    {
        get { return CurrentHoverMode; }
    }

    internal bool aa
    {
        get { return UpdateCount > 0; }
    }

    internal IComparer q
    {
        get { return Comparer; }
    }

    internal IComparer CustomComparer
    {
        get { return Comparer; }
        set { Comparer = value; }
    }

    internal string GetCellText(int r, int c)
    {
        object value = GetCellValue(r, c);
        if (value == null || value is DBNull || IsCheckBoxCell(r, c))
        {
            return string.Empty;
        }
        IDictionary map = GetDataMap(r, c);
        if (map != null)
        {
            var multiColumn = map as IC1MultiColumnDictionary;
            object display = multiColumn != null ? multiColumn.GetDisplayValue(value) : map.Contains(value) ? map[value] : null;
            if (display != null)
            {
                return display.ToString();
            }
        }
        string format = GetCellFormat(r, c);
        if (value is bool && format.IndexOf(';') > -1)
        {
            string[] parts = format.Split(';');
            return (bool)value ? parts[0] : parts[1];
        }
        var formattable = value as IFormattable;
        if (!string.IsNullOrEmpty(format) && formattable != null)
        {
            return formattable.ToString(format, CultureInfo.CurrentCulture);
        }
        return Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    internal string m_ci(int r, int c)
    {
        return GetCellText(r, c);
    }

    internal Type GetCellType(int r, int c)
    {
        return GetCellDataType(r, c);
    }

    internal Type GetDataType(int r, int c)
    {
        return GetCellDataType(r, c);
    }

    internal string GetMask(int r, int c)
    {
        return GetEditMask(r, c);
    }

    internal string GetFormat(int r, int c)
    {
        return GetCellFormat(r, c);
    }

    internal string GetControlType(int r, int c)
    {
        return GetComboList(r, c);
    }

    internal WF.Control GetEditor(int r, int c)
    {
        return GetCellEditor(r, c);
    }

    internal bool IsReadOnly(int r, int c)
    {
        if (!IsBound() || c < Columns.Fixed)
        {
            return false;
        }
        var property = DataSource.ItemProperties?.Find(Columns[c].Name, true);
        return property != null && property.IsReadOnly;
    }

    internal bool IsBoundToList()
    {
        return IsBound() && DataSource.ItemManager != null;
    }

    internal bool IsGroupByMode()
    {
        return Grid.GroupDescriptions != null && Grid.GroupDescriptions.Count > 0;
    }

    internal bool m_i(int r, int c)
    {
        return IsFixedCell(r, c);
    }

    internal bool m_f(int r, int c)
    {
        return IsCellOutOfRange(r, c);
    }

    internal bool m_n(int r, int c)
    {
        return IsSelectedCell(r, c);
    }

    internal bool IsCellSelected(int r, int c)
    {
        return IsSelectedCell(r, c);
    }

    internal bool IsCellFixed(int r, int c)
    {
        return IsFixedCell(r, c);
    }

    internal bool IsCellCursor(int r, int c)
    {
        Point cursor = Selection.GetFocusPoint();
        return cursor.Y == r && cursor.X == c;
    }

    internal bool m_p(int r, int c)
    {
        return IsCellCursor(r, c);
    }

    internal bool IsHover(int r, int c, int rowHovered, int colHovered)
    {
        return IsHoveredCell(r, c, rowHovered, colHovered);
    }

    internal bool m_o(int r, int c, int rowHovered, int colHovered)
    {
        return IsHoveredCell(r, c, rowHovered, colHovered);
    }

    internal bool IsCellCheckBox(int r, int c)
    {
        return IsCheckBoxCell(r, c);
    }

    internal bool IsCellInError(int r, int c)
    {
        return !string.IsNullOrEmpty(Grid.GetErrorText(r, c));
    }

    internal Rectangle m_bi(int r, int c)
    {
        return GetCellRectangle(r, c);
    }

    internal Style m_bs(int r, int c)
    {
        return ResolveCellStyle(r, c);
    }

    internal Style GetStyleFromFlags(int r, int c)
    {
        return ResolveCellStyle(r, c);
    }

    internal Style GetCellStyle(Graphics g, int r, int c)
    {
        return GetCellStyleOverride(r, c);
    }

    internal void m_by(int r, int c, CheckEnum check)
    {
        SetCheckState(r, c, check);
    }

    internal int Subtotal(AggregateEnum type, int groupLevel, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags flags, ChangeFlags rowFlags)
    {
        CalculateSubtotals(type, groupLevel, groupFrom, groupTo, totalOn, caption, flags, rowFlags);
        return Rows.Count;
    }
}
