/// <summary>
/// Declares contracts for keeping scrolling in step. They cover a provider of an IScrollSync
/// source, a source that tracks bound controls by name, a row scroller and an activation hook.
/// </summary>
internal interface IDataSourceProvider
{
    IScrollSync GetDataSource();
}

internal interface IScrollSync
{
    void SetBoundControl(object boundControl, string name);
    int GetVirtualSegmentSize();
    void SetVisibleRowCount(int value, string name);
    void BoundControlScrolled();
}

internal interface IRowScroller
{
    int GetFirstVisibleRow();
    int GetVisibleRowCount();
    void ScrollToRow(int firstVisibleRow, int rowCount);
}

internal interface IActivatable
{
    void Activate();
}
