using System;
using System.Drawing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility;
using C1.Win.FlexGrid;

internal class CellAutomationProvider : IRawElementProviderFragmentRoot, IValueProvider
{
    private readonly RowAutomationProvider _owner;
    private readonly int _row;
    private readonly int _col;

    internal CellAutomationProvider(RowAutomationProvider owner, int row, int col)
    {
        _owner = owner;
        _row = row;
        _col = col;
    }

    internal C1FlexGridBase Grid
    {
        get { return _owner?.Grid; }
    }

    internal C1FlexGridBase p_c
    {
        get { return Grid; }
    }

    object IRawElementProviderSimple.GetPatternProvider(int patternId)
    {
        return patternId == ValuePatternIdentifiers.Pattern.Id ? this : null;
    }

    object IRawElementProviderSimple.GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            return $"Row {_row} Column {_col}";
        }
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return ControlType.DataItem.Id;
        }
        if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
        {
            return Grid != null && Grid.Enabled;
        }
        return null;
    }

    ProviderOptions IRawElementProviderSimple.ProviderOptions
    {
        get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
    }

    IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
    {
        get { return null; }
    }

    IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
    {
        switch (direction)
        {
            case NavigateDirection.Parent:
                return _owner;
            case NavigateDirection.PreviousSibling:
                return _owner.GetCell(_col - 1);
            case NavigateDirection.NextSibling:
                return _owner.GetCell(_col + 1);
            case NavigateDirection.FirstChild:
            case NavigateDirection.LastChild:
                Row row = Grid?.Rows[_row];
                return row != null && row.IsNode && Grid.Tree.Column == _col ? new OutlineButtonProvider(this, _row, _col) : null;
        }
        return null;
    }

    int[] IRawElementProviderFragment.GetRuntimeId()
    {
        return new int[] { 4, _row, _col };
    }

    Rect IRawElementProviderFragment.BoundingRectangle
    {
        get
        {
            C1FlexGridBase grid = Grid;
            if (grid == null)
            {
                return Rect.Empty;
            }
            Rectangle r = grid.RectangleToScreen(grid.GetCellRectDisplay(_row, _col));
            return new Rect(r.X, r.Y, r.Width, r.Height);
        }
    }

    IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
    {
        return null;
    }

    void IRawElementProviderFragment.SetFocus()
    {
        C1FlexGridBase grid = Grid;
        if (grid != null)
        {
            grid.Focus();
            grid.Select(_row, _col);
        }
    }

    IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
    {
        get { return _owner.Root; }
    }

    IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
    {
        return this;
    }

    IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
    {
        return Grid != null && Grid.Focused && Grid.Row == _row && Grid.Col == _col ? this : null;
    }

    bool IValueProvider.IsReadOnly
    {
        get { return Grid == null || !Grid.AllowEditing; }
    }

    string IValueProvider.Value
    {
        get { return Grid?.GetDataDisplay(_row, _col) ?? string.Empty; }
    }

    void IValueProvider.SetValue(string value)
    {
        C1FlexGridBase grid = Grid;
        if (grid == null || !grid.AllowEditing)
        {
            throw new InvalidOperationException();
        }
        grid[_row, _col] = value;
    }
}
