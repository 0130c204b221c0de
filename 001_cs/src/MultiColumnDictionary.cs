using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provide a key-value dictionary used by the drop-down part of a column.
    /// </summary>
    /// <remarks>
    /// Each key maps to a value made of several columns; one of these columns
    /// provides the display value for the key.
    /// </remarks>
    public class MultiColumnDictionary : ListDictionary, IC1MultiColumnDictionary, IC1MultiColumnDictionary2
    {
        int _displayColumn;
        string _columnName;
        string[] _columns;
        Hashtable _displayValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiColumnDictionary"/> class.
        /// </summary>
        /// <param name="items">A pipe-delimited string containing the items of the
        /// dictionary; the columns within each item are separated by tab characters.</param>
        public MultiColumnDictionary(string items) : this(items, 0, false)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiColumnDictionary"/> class.
        /// </summary>
        /// <param name="items">A pipe-delimited string containing the items of the
        /// dictionary; the columns within each item are separated by tab characters.</param>
        /// <param name="displayColumn">The source column that contains the true
        /// display value.</param>
        /// <param name="autoKeys">Generate key value using an incrementing integer.</param>
        public MultiColumnDictionary(string items, int displayColumn, bool autoKeys)
        {
            // start with an empty dictionary
            Clear();
            if (displayColumn < 0)
            {
                displayColumn = 0;
            }

            _displayColumn = displayColumn;

            // add items (keys may be auto-generated)
            foreach (string s in items.Split('|'))
            {
                if (s.Length > 0) // skip empty items
                {
                    if (autoKeys)
                    {
                        this[Count] = s;
                    }
                    else
                    {
                        this[s] = s;
                    }
                }
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiColumnDictionary"/> class.
        /// </summary>
        /// <param name="list">List to get data from.</param>
        /// <param name="keyColumn">Field used to get keys.</param>
        /// <param name="columnNames">Names of fields to get the data from. If null
        /// is sent as a list of column names, all columns in list will be used.</param>
        /// <param name="displayColumn">The source column that contains the
        /// true display value.</param>
        public MultiColumnDictionary(ITypedList list, string keyColumn, string[] columnNames, int displayColumn)
        {
            if (displayColumn < 0)
            {
                displayColumn = 0;
            }

            _columnName = keyColumn;
            _columns = columnNames;
            _displayColumn = displayColumn;

            // setup using initial list
            Populate(list);

            // listen for changes
            IBindingList bl = list as IBindingList;
            if (bl != null && bl.SupportsChangeNotification)
            {
                bl.ListChanged += new ListChangedEventHandler(OnListChanged);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiColumnDictionary"/> class.
        /// </summary>
        /// <param name="list">List to get data from. All columns will be used.</param>
        /// <param name="keyColumn">Field used to get keys.</param>
        public MultiColumnDictionary(ITypedList list, string keyColumn) : this(list, keyColumn, null, 0)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiColumnDictionary"/> class.
        /// </summary>
        /// <param name="table">Data table to use.</param>
        /// <param name="keyColumn">Field used to get keys.</param>
        /// <param name="columnNames">Names of fields to get the data from. If null is
        /// sent as a list of column names, all columns in list will be used.</param>
        /// <param name="displayColumn">The source column that contains the true display value.</param>
        public MultiColumnDictionary(DataTable table, string keyColumn, string[] columnNames, int displayColumn)
            : this(table.DefaultView, keyColumn, columnNames, displayColumn)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiColumnDictionary"/> class.
        /// </summary>
        /// <param name="table">Data table to use. All columns will be used.</param>
        /// <param name="keyColumn">Field used to get keys.</param>
        public MultiColumnDictionary(DataTable table, string keyColumn)
            : this(table.DefaultView, keyColumn, null, 0)
        {
        }

        /// <summary>
        /// Removes all items from the <see cref="ListDictionary"/>
        /// </summary>
        public void Clear()
        {
            // reset the display cache
            if (_displayValues != null)
            {
                _displayValues.Clear();
            }

            base.Clear();
        }
        /// <summary>
        /// Adds an item with the provided key and value to the <see cref="ListDictionary"/>
        /// </summary>
        /// <param name="key">The item key</param>
        /// <param name="value">The items value</param>
        public new void Add(object key, object value)
        {
            // convert tabs to the internal column separator
            if (value.ToString().Contains("\t"))
            {
                base.Add(key, value.ToString().Replace("\t", "\0"));
                return;
            }

            base.Add(key, value);
        }
        /// <summary>
        /// Gets or sets the <see cref="Object"/> at the specified index.
        /// </summary>
        /// <param name="index">Index of the item to get/set.</param>
        /// <returns>The item at given index.</returns>
        /// <remarks>
        /// Set an item by providing a key, and a list of column values
        /// separated by the tab character. The list is stored internally with
        /// a different separator and returned tab-separated when you get it.
        /// </remarks>
        public new object this[object index]
        {
            get
            {
                if (base[index] != null)
                {
                    return base[index].ToString().Replace("\0", "\t");
                }
                return null;
            }

            set
            {
                if (_displayValues != null) _displayValues.Remove(index);
                if (value != null)
                {
                    base[index] = value.ToString().Replace("\t", "\0");
                }
                else
                {
                    base[index] = null;
                }
            }
        }

        // IC1MultiColumnDictionary implementation:
        string IC1MultiColumnDictionary.GetDisplayValue(object key)
        {
            // return cached value if available
            if (_displayValues != null)
            {
                string value = (string)_displayValues[key];
                if (value != null)
                {
                    return value;
                }
            }

            // value not cached
            string raw = base[key] as string;
            if (raw == null)
            {
                return string.Empty;
            }
            string[] values = raw.Split('\0');
            if (_displayColumn < values.Length)
            {
                // cache displayed value for future use
                string ds = values[_displayColumn];
                if (_displayValues == null) _displayValues = new Hashtable();
                _displayValues[key] = ds;
                return ds;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the string value for the requested column
        /// </summary>
        /// <param name="key">Key value.</param>
        /// <param name="columnIndex">Column to get the value for.</param>
        /// <returns>String value.</returns>
        /// <remarks>
        /// Provide the column indexer to indicate which value you would like
        /// to retrieve for a given key. For example, if you've set up
        /// MultiColumnDictionary to store four delimited values and it used
        /// an existing IBindingList as the source of data, the columnIndex
        /// will index the list columns, 0 .. 3.
        /// </remarks>
        public string GetColumnValue(object key, int columnIndex)
        {
            string[] colVals = GetRowColumns(key);
            if (colVals != null && columnIndex < colVals.Length)
            {
                return colVals[columnIndex];
            }
            return string.Empty;
        }
        internal string[] GetRowColumns(object key)
        {
            if (base[key] != null)
            {
                return base[key].ToString().Split('\0');
            }
            return null;
        }

        void Populate(ITypedList list)
        {
            // clear previous data
            Clear();

            // get the schema
            PropertyDescriptorCollection props = list.GetItemProperties(null);
            PropertyDescriptor key = props[_columnName];
            List<PropertyDescriptor> cols = new List<PropertyDescriptor>();
            if (_columns != null)
            {
                foreach (string name in _columns)
                {
                    cols.Add(props[name]);
                }
            }
            else
            {
                foreach (PropertyDescriptor pd in props)
                {
                    cols.Add(pd);
                }
            }

            // enumerate items in list
            foreach (object item in (IList)list)
            {
                // build string that will serve as value
                StringBuilder sb = new StringBuilder();
                for (int j = 0; j < cols.Count; j++)
                {
                    if (j > 0) sb.Append('\0');
                    sb.AppendFormat("{0}", cols[j].GetValue(item));
                }
                object k = key.GetValue(item);
                base[k] = sb.ToString();
            }
        }
        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            Populate(sender as ITypedList);
        }
        object GetValue(PropertyDescriptor pd, object item)
        {
            object v = pd.GetValue(item); // raw value to match

            // convert enums to numeric values
            if (pd.PropertyType.IsEnum && v != null)
            {
                v = Enum.Parse(pd.PropertyType, v.ToString(), true); // ignore case
            }
            return v;
        }
    }
}
