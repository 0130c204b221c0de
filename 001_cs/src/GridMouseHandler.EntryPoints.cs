using System;
using System.ComponentModel;
using System.Windows.Forms;

internal partial class GridMouseHandler
{
    internal FieldKind p_a
    {
        get { return _mouseAction; }
        set { _mouseAction = value; }
    }

    internal bool p_c
    {
        get { return _selChangeRows || _selChangeCols; }
    }

    internal Component Provider
    {
        get { return _toolTip; }
        set { CellToolTipSetValue(value); }
    }

    internal void m_ah()
    {
        DisposeToolTip();
    }

    internal void m_g(EventArgs e)
    {
        OnHoverStart(e);
    }

    internal void m_f(EventArgs e)
    {
        OnHoverEnd(e);
    }

    internal bool m_h(MouseEventArgs e)
    {
        return ProcessMouseDown(e);
    }

    internal bool m_n(MouseEventArgs e)
    {
        return HandleMouseUp(e);
    }

    internal bool m_y(MouseEventArgs e)
    {
        return ApplyDrag(e);
    }

    internal bool m_ab(MouseEventArgs e)
    {
        return HandleDoubleClick(e);
    }
}
