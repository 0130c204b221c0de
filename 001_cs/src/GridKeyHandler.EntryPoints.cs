using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.FlexGrid;

internal partial class GridKeyHandler
{
    internal bool m_a(Keys keyData)
    {
        return ShouldHandleKey(keyData);
    }

    internal bool m_b(KeyEventArgs e)
    {
        return ProcessDeleteRowsKey(e) || ProcessKeyDown(e);
    }

    // AllowDelete: DEL removes the selected whole rows; BeforeDeleteRow may cancel each one.
    private bool ProcessDeleteRowsKey(KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Delete || e.Modifiers != Keys.None || !grid.AllowDelete || grid.Editor != null)
        {
            return false;
        }
        var rows = new List<int>();
        if (grid.SelectionMode == SelectionModeEnum.ListBox)
        {
            foreach (Row row in grid.Rows.Selected)
            {
                rows.Add(row.Index);
            }
        }
        else
        {
            CellRange sel = grid.Selection;
            bool wholeRows = grid.SelectionMode == SelectionModeEnum.Row || grid.SelectionMode == SelectionModeEnum.RowRange
                || (sel.LeftCol <= grid.Cols.Fixed && sel.RightCol >= grid.Cols.Count - 1);
            if (!sel.IsValid || !wholeRows)
            {
                return false;
            }
            for (int r = sel.TopRow; r <= sel.BottomRow; r++)
            {
                rows.Add(r);
            }
        }
        rows.Sort();
        bool deleted = false;
        for (int i = rows.Count - 1; i >= 0; i--)
        {
            int r = rows[i];
            if (r < grid.Rows.Fixed || r >= grid.Rows.Count || grid.Rows[r].IsNew)
            {
                continue;
            }
            var args = new RowColEventArgs(r, -1);
            grid.OnBeforeDeleteRow(args);
            if (args.Cancel)
            {
                continue;
            }
            grid.Rows.Remove(r);
            deleted = true;
        }
        if (deleted)
        {
            grid.OnAfterDeleteRow(new RowColEventArgs(rows[0], -1));
        }
        return deleted;
    }

    internal bool KeyDownEvent(KeyEventArgs e)
    {
        return ProcessKeyDown(e);
    }

    internal bool ExecuteKeyCommand(KeyEventArgs e)
    {
        return ProcessKeyDown(e);
    }

    internal bool m_j(KeyPressEventArgs e)
    {
        return ProcessKeyPress(e);
    }

    internal bool m_m()
    {
        return HasSearchText();
    }

    internal void m_o()
    {
        ResetSearch();
    }
}
