using System.Collections;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Implements a combobox to edit the content of a <see cref="C1FlexGridBase"/>.
    /// </summary>
    public class ComboBoxEditor
    {
        private C1FlexGridBase _f;

        internal ComboBoxEditor(C1FlexGridBase c1FlexGridBase)
        {
            _f = c1FlexGridBase;
        }

        /// <summary>
        /// Null whenever the grid's current editor is not a ComboBox; the getters below then return
        /// -1 or null.
        /// </summary>
        private ComboBox ComboBox
        {
            get { return _f.Editor as ComboBox; }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the currently selected item.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (ComboBox == null)
                    return -1;
                return ComboBox.SelectedIndex;
            }
            // Unlike the getter there is no null guard, so setting requires the ComboBox editor to
            // be active.
            set { ComboBox.SelectedIndex = value; }
        }

        /// <summary>
        /// Gets or sets the currently selected item in the ComboBox.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                if (ComboBox == null)
                    return null;
                return ComboBox.SelectedItem;
            }
            set { ComboBox.SelectedItem = value; }
        }

        /// <summary>
        /// Gets the key for the cell based on the selected item in a Combobox.
        /// </summary>
        /// <remarks>The key is determined by searching the dataMap of the current cell for a key-value pair that matches the selected item. If no match is found, the method returns null.</remarks>
        public object SelectedKey
        {
            get
            {
                if (ComboBox != null)
                {
                    // The map comes from the display style of the current cell at _f.Row, _f.Col.
                    var dataMap = _f.GetCellStyleDisplay(_f.Row, _f.Col).DataMap;
                    if (dataMap != null)
                    {
                        object sel = ComboBox.SelectedItem;
                        foreach (var key in dataMap.Keys)
                        {
                            // Multi-column items match when their columns joined by tabs equal the
                            // map value, e.g. items {"A","B"} match "A\tB". The first matching key
                            // in the map's key order wins.
                            if (object.Equals(dataMap[key], sel) || (sel is GridEditorComboBox.MultiColumnItem && object.Equals(dataMap[key], string.Join("\t", ((GridEditorComboBox.MultiColumnItem)sel).Items))))
                                return key;
                        }
                    }
                }

                // Also reached when there is no ComboBox editor, no data map, or no matching
                // value.
                return null;
            }
        }

        /// <summary>
        /// Gets an object that represents the collection of the items contained in this <see cref="ComboBoxEditor"/>.
        /// </summary>
        public IList Items
        {
            get
            {
                if (ComboBox == null)
                    return null;
                return ComboBox.Items;
            }
        }
    }
}
