/*
 * Collects distinct values and can reorder them so that enumeration yields them sorted ascending
 * or descending. Values are kept as dictionary keys, with null stored as DBNull.Value. Sort copies
 * the keys to a list, sorts it with this object's Compare, then clears and refills the dictionary
 * in the chosen order. Compare puts null and DBNull first and compares as strings when mixed types
 * are seen. Otherwise it uses IComparable, or a compiled call to IComparable<T>.CompareTo cached
 * for each type.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

internal class ObjectSorter : IEnumerable<object>, IComparer<object>
{
    // compiled comparers for types implementing only the generic IComparable<T>
    private static readonly ConcurrentDictionary<Type, Func<object, object, int>> _comparers = new ConcurrentDictionary<Type, Func<object, object, int>>();

    /// <summary>
    /// Only the keys matter and the bool is a placeholder; adding an existing key overwrites it, so
    /// duplicates collapse to one entry under the chosen equality comparer.
    /// </summary>
    private Dictionary<object, bool> _items;
    private bool _compareAsStrings;

    public ObjectSorter()
    {
        _items = new Dictionary<object, bool>();
    }

    public ObjectSorter(IEqualityComparer<object> comparer)
    {
        _items = new Dictionary<object, bool>(comparer);
    }

    public void Add(object value)
    {
        // Dictionary keys cannot be null, so null is stored as DBNull.Value; Contains maps null
        // the same way, so Contains(null) matches an added null or DBNull.
        if (value == null)
            value = DBNull.Value;
        _items[value] = true;
    }

    public bool Contains(object value)
    {
        if (value == null)
            value = DBNull.Value;
        return _items.ContainsKey(value);
    }

    public void Clear()
    {
        _items.Clear();
    }

    public int Count
    {
        get { return _items.Count; }
    }

    public void Sort(bool ascending)
    {
        List<object> list = ToList();

        // values of different types are compared as strings
        _compareAsStrings = false;
        // Checks only adjacent pairs in the current order and skips any pair with a DBNull side.
        // For example, [1, "a"] switches to string mode, and 10 then sorts before 9 as text.
        for (int i = 0; i < list.Count - 1; i++)
        {
            object current = list[i];
            object next = list[i + 1];
            if (current != null && next != null && current != (object)DBNull.Value && next != (object)DBNull.Value && current.GetType() != next.GetType())
            {
                _compareAsStrings = true;
                break;
            }
        }

        try
        {
            list.Sort(this);
        }
        catch (Exception)
        {
        }

        // Rebuilding from the sorted list is what gives enumeration its order. This depends on a
        // cleared Dictionary enumerating keys in the order they were added.
        Clear();
        if (ascending)
        {
            for (int i = 0; i < list.Count; i++)
                Add(list[i]);
            return;
        }
        for (int i = list.Count - 1; i >= 0; i--)
            Add(list[i]);
    }

    public List<object> ToList()
    {
        List<object> list = new List<object>();
        foreach (object item in this)
            list.Add(item);
        return list;
    }

    IEnumerator<object> IEnumerable<object>.GetEnumerator()
    {
        return _items.Keys.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return _items.Keys.GetEnumerator();
    }

    int IComparer<object>.Compare(object x, object y)
    {
        // This is reference equality. Two boxed equal numbers are different objects and go on to
        // CompareTo, while DBNull.Value against itself returns 0 here.
        if (x == y)
            return 0;
        if (x == null || x == (object)DBNull.Value)
            return -1;
        if (y == null || y == (object)DBNull.Value)
            return 1;
        if (_compareAsStrings)
            return string.Compare(x.ToString(), y.ToString());

        int result;
        IComparable comparable = x as IComparable;
        if (comparable != null)
        {
            try
            {
                result = comparable.CompareTo(y);
            }
            catch (InvalidCastException)
            {
                // A value that cannot be compared with y is treated as equal instead of aborting
                // the sort.
                result = 0;
            }
        }
        else
        {
            // For types without non-generic IComparable, the comparer is built once per type and
            // shared by all instances. A null result is cached as well and makes such values
            // compare as equal.
            Func<object, object, int> comparer = _comparers.GetOrAdd(x.GetType(), CreateComparer);
            if (comparer == null)
                return 0;
            try
            {
                result = comparer(x, y);
            }
            catch
            {
                result = 0;
            }
        }
        return result;
    }

    private static Func<object, object, int> CreateComparer(Type type)
    {
        // Takes the first IComparable<> interface found. For a type implementing IComparable<Foo>,
        // the lambda is ((T)x).CompareTo((Foo)y), so a y of another type fails the cast and
        // Compare turns that into 0.
        Type comparableType = type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IComparable<>));
        if (comparableType == null)
            return null;

        MethodInfo compareTo = comparableType.GetMethod("CompareTo");
        Type argumentType = comparableType.GetGenericArguments()?[0];
        if (compareTo == null || argumentType == null)
            return null;

        ParameterExpression x = Expression.Parameter(typeof(object), "x");
        ParameterExpression y = Expression.Parameter(typeof(object), "y");
        return Expression.Lambda<Func<object, object, int>>(
            Expression.Call(Expression.Convert(x, type), compareTo, Expression.Convert(y, argumentType)),
            x, y).Compile();
    }
}
