using System;
using System.Drawing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility;
using C1.Win.FlexGrid;

internal class AccessibilityProvider : IRawElementProviderFragmentRoot
{
    private readonly C1FlexGridBase _grid;
    private CellAutomationProvider _toolTipCell;

    public AccessibilityProvider(C1FlexGridBase grid)
    {
        _grid = grid;
    }

    internal C1FlexGridBase Grid
    {
        get { return _grid; }
    }

    internal C1FlexGridBase p_a
    {
        get { return _grid; }
    }

    internal void DisplayToolTip(int row, int col)
    {
        _toolTipCell = GetRow(row)?.GetCell(col);
        UiAutomationExt.RaiseUiaEvent(_toolTipCell, AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
    }

    internal void HideToolTip()
    {
        _toolTipCell = null;
    }

    internal RowAutomationProvider GetRow(int row)
    {
        return row >= 0 && row < _grid.Rows.Count ? new RowAutomationProvider(this, row) : null;
    }

    internal RowAutomationProvider m_c(int row)
    {
        return GetRow(row);
    }

    object IRawElementProviderSimple.GetPatternProvider(int patternId)
    {
        return null;
    }

    object IRawElementProviderSimple.GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            return string.IsNullOrEmpty(_grid.AccessibleName) ? _grid.Name : _grid.AccessibleName;
        }
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return ControlType.DataGrid.Id;
        }
        if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
        {
            return _grid.Enabled;
        }
        if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
        {
            return true;
        }
        return null;
    }

    ProviderOptions IRawElementProviderSimple.ProviderOptions
    {
        get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
    }

    IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
    {
        get { return AutomationInteropProvider.HostProviderFromHandle(_grid.Handle); }
    }

    IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
    {
        switch (direction)
        {
            case NavigateDirection.FirstChild:
                return GetRow(0);
            case NavigateDirection.LastChild:
                return GetRow(_grid.Rows.Count - 1);
        }
        return null;
    }

    int[] IRawElementProviderFragment.GetRuntimeId()
    {
        return null;
    }

    Rect IRawElementProviderFragment.BoundingRectangle
    {
        get
        {
            Rectangle r = _grid.RectangleToScreen(_grid.ClientRectangle);
            return new Rect(r.X, r.Y, r.Width, r.Height);
        }
    }

    IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
    {
        return null;
    }

    void IRawElementProviderFragment.SetFocus()
    {
        _grid.Focus();
    }

    IRawElementProviderFragmentRoot IRawElementProviderFragment.FragmentRoot
    {
        get { return this; }
    }

    IRawElementProviderFragment IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
    {
        System.Drawing.Point point = _grid.PointToClient(new System.Drawing.Point((int)x, (int)y));
        HitTestInfo hit = _grid.HitTest(point.X, point.Y);
        RowAutomationProvider row = GetRow(hit.Row);
        return row == null ? null : (IRawElementProviderFragment)row.GetCell(hit.Column) ?? row;
    }

    IRawElementProviderFragment IRawElementProviderFragmentRoot.GetFocus()
    {
        RowAutomationProvider row = _grid.Focused ? GetRow(_grid.Row) : null;
        return row?.GetCell(_grid.Col);
    }
}
