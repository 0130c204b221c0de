using System;
using System.Reflection;

// wraps the grid's logical data source object through reflection
internal class ReflectiveBoundGridSource : IScrollSync
{
    private object _impl;
    private MethodInfo _miSetBoundControl;
    private MethodInfo _miGetVirtualSegmentSize;
    private MethodInfo _miSetVisibleRowCount;
    private MethodInfo _miBoundControlScrolled;

    public static ReflectiveBoundGridSource GetDataSource(object obj)
    {
        var mi = obj.GetType().GetMethod("GetDataSource", new Type[0]);
        if (mi == null) return null;
        var dso = mi.Invoke(obj, null);
        if (dso == null) return null;
        var ds = new ReflectiveBoundGridSource(dso);
        if (ds._miBoundControlScrolled == null ||
            ds._miGetVirtualSegmentSize == null ||
            ds._miSetBoundControl == null ||
            ds._miSetVisibleRowCount == null) return null;
        return ds;
    }

    private ReflectiveBoundGridSource(object dso)
    {
        _impl = dso;
        _miSetBoundControl = _impl.GetType().GetMethod("SetBoundControl");
        _miGetVirtualSegmentSize = _impl.GetType().GetMethod("GetVirtualSegmentSize", new Type[0]);
        _miSetVisibleRowCount = _impl.GetType().GetMethod("SetVisibleRowCount", new Type[] { typeof(int), typeof(string) });
        _miBoundControlScrolled = _impl.GetType().GetMethod("BoundControlScrolled", new Type[0]);
    }
    void IScrollSync.SetBoundControl(object gr, string ch)
    {
        if (_miSetBoundControl == null) return;
        object[] pars = new object[2] { gr, ch };
        _miSetBoundControl.Invoke(_impl, pars);
    }

    int IScrollSync.GetVirtualSegmentSize()
    {
        if (_miGetVirtualSegmentSize == null) return 0;
        return (int)_miGetVirtualSegmentSize.Invoke(_impl, null);
    }

    void IScrollSync.SetVisibleRowCount(int rows, string bookmark)
    {
        if (_miSetVisibleRowCount == null) return;
        object[] pars = new object[2] { rows, bookmark };
        _miSetVisibleRowCount.Invoke(_impl, pars);
    }

    void IScrollSync.BoundControlScrolled()
    {
        if (_miBoundControlScrolled == null) return;
        _miBoundControlScrolled.Invoke(_impl, null);
    }
}
