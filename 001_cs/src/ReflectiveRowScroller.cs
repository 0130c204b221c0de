using System;
using System.Reflection;

// wraps an object that exposes row scrolling methods through reflection
internal class ReflectiveRowScroller : IRowScroller
{
    private object _impl;
    private MethodInfo _miGetFirstVisibleRow;
    private MethodInfo _miGetVisibleRowCount;
    private MethodInfo _miScrollToRow;

    public static ReflectiveRowScroller Create(object obj)
    {
        var ds = new ReflectiveRowScroller(obj);
        if (ds._miGetFirstVisibleRow == null ||
            ds._miGetVisibleRowCount == null ||
            ds._miScrollToRow == null) return null;
        return ds;
    }

    private ReflectiveRowScroller(object dso)
    {
        _impl = dso;
        _miGetFirstVisibleRow = _impl.GetType().GetMethod("GetFirstVisibleRow", new Type[0]);
        _miGetVisibleRowCount = _impl.GetType().GetMethod("GetVisibleRowCount", new Type[0]);
        _miScrollToRow = _impl.GetType().GetMethod("ScrollToRow", new Type[] { typeof(int), typeof(int) }); ;
    }
    int IRowScroller.GetFirstVisibleRow()
    {
        if (_miGetFirstVisibleRow == null) return -1;
        return (int)_miGetFirstVisibleRow.Invoke(_impl, null);
    }

    int IRowScroller.GetVisibleRowCount()
    {
        if (_miGetVisibleRowCount == null) return 0;
        return (int)_miGetVisibleRowCount.Invoke(_impl, null);
    }

    void IRowScroller.ScrollToRow(int rowIndex, int rowCount)
    {
        if (_miScrollToRow == null) return;
        object[] pars = new object[2] { rowIndex, rowCount };
        _miScrollToRow.Invoke(_impl, pars);
    }
}
