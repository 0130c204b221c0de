using System;
using System.Collections.Generic;
using System.ComponentModel;

internal class UnboundCalcSource : IDisposable
{
    private readonly HashSet<string> _columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    private readonly List<Dictionary<string, object>> _rows = new List<Dictionary<string, object>>();

    public virtual int ExpectedRowCount
    {
        get { return _rows.Count; }
    }

    public bool IsEmpty
    {
        get { return _columns.Count == 0; }
    }

    public bool HasColumn(string name)
    {
        return _columns.Contains(name);
    }

    public object this[int row, string name]
    {
        get
        {
            object value;
            if (row >= 0 && row < _rows.Count && _rows[row].TryGetValue(name, out value))
            {
                return value;
            }
            return DBNull.Value;
        }
        set
        {
            EnsureRows(row + 1);
            _rows[row][name] = value;
        }
    }

    public void InsertRow(int index)
    {
        EnsureRows(index);
        _rows.Insert(Math.Min(index, _rows.Count), new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
    }

    public void ClearRows()
    {
        _rows.Clear();
    }

    public void Update()
    {
        ClearRows();
    }

    public void Update(string name, bool add)
    {
        if (add)
        {
            _columns.Add(name);
        }
        foreach (Dictionary<string, object> row in _rows)
        {
            row.Remove(name);
        }
    }

    public void Update(ListChangedEventArgs args)
    {
        switch (args.ListChangedType)
        {
            case ListChangedType.ItemAdded:
                InsertRow(args.NewIndex);
                break;
            case ListChangedType.ItemDeleted:
                if (args.NewIndex >= 0 && args.NewIndex < _rows.Count)
                {
                    _rows.RemoveAt(args.NewIndex);
                }
                break;
            case ListChangedType.ItemChanged:
                if (args.NewIndex >= 0 && args.NewIndex < _rows.Count)
                {
                    _rows[args.NewIndex].Clear();
                }
                break;
            default:
                ClearRows();
                break;
        }
    }

    public void Rename(string oldName, string newName)
    {
        if (_columns.Remove(oldName))
        {
            _columns.Add(newName);
        }
        foreach (Dictionary<string, object> row in _rows)
        {
            object value;
            if (row.TryGetValue(oldName, out value))
            {
                row.Remove(oldName);
                row[newName] = value;
            }
        }
    }

    public void Remove(string name)
    {
        _columns.Remove(name);
        Update(name, false);
    }

    public void Dispose()
    {
        _columns.Clear();
        _rows.Clear();
    }

    private void EnsureRows(int count)
    {
        count = Math.Max(count, ExpectedRowCount);
        while (_rows.Count < count)
        {
            _rows.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
        }
    }
}
