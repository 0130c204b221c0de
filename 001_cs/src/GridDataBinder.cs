using System.ComponentModel;
using System.Windows.Forms;

internal partial class GridDataBinder
{
    internal CurrencyManager CurrencyManager
    {
        get { return ItemManager; }
    }

    internal CurrencyManager Collection
    {
        get { return ItemManager; }
    }

    internal IBindingList BindingList
    {
        get { return ListSource; }
    }

    internal void m_r()
    {
        CommitPendingEdit();
    }

    internal void Refresh()
    {
        ItemManager?.Refresh();
    }

    internal void ReloadRows()
    {
        Rebind(Grid, true);
    }

    internal void InsertElem(int index)
    {
        AddRow(index);
    }

    internal void RemoveElem(int index)
    {
        RemoveRow(index);
    }

    internal void MoveElem(int from, int to)
    {
        MoveRow(from, to);
    }

    internal object GetDataSourceItem(int row)
    {
        return GetRowItem(row);
    }
}
