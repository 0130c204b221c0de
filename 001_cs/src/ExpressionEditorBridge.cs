using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.FlexGrid;

internal partial class ExpressionEditorBridge
{
    internal List<string> FlexGridProperties { get; } = new List<string>();

    internal bool ColumnCaptionAsAlias { get; set; }

    internal bool m_a(int col)
    {
        return AllowsExpressionEditing(col);
    }

    internal void m_a(int firstRow, int lastRow)
    {
        LoadRows(firstRow, lastRow);
    }

    internal void m_a()
    {
        CreateEditorCollection();
    }

    internal void m_e(Column column)
    {
        UpdateColumn(column.Name);
    }

    internal void Refresh()
    {
        RefreshBinding();
    }

    internal void OnDataRefresh(ListChangedEventArgs e)
    {
        OnListChanged(e);
    }

    internal object GetCellValueForUnboundColumn(int row, string columnName)
    {
        return GetCellValue(row, columnName);
    }

    internal void ResetEdit()
    {
        TryUpdateDataSource();
    }

    internal void UpdateNewRow()
    {
        int last = _grid.Rows.Count - 1;
        LoadRows(last, last);
    }
}
