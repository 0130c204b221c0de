using C1.Win.FlexGrid.ColumnPicker;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Defines a set of event data of the FlexGrid's <see cref="C1FlexGrid.ColumnPickerShown"/> event.
    /// </summary>
    public class ColumnPickerShownArgs : EventArgs, IColumnPickerShownArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnPickerShownArgs"/> class.
        /// </summary>
        /// <param name="columnItems">Collection of the column items shown in the tree view.</param>
        public ColumnPickerShownArgs(IList<ColumnPickerItemBase> columnItems)
        {
            // The list is wrapped, not copied, so changes made to it afterwards are visible here;
            // passing null throws ArgumentNullException.
            ColumnItems = new ReadOnlyCollection<ColumnPickerItemBase>(columnItems);
        }

        /// <summary>
        /// Gets collection of the column items shown in the tree view.
        /// </summary>
        public ReadOnlyCollection<ColumnPickerItemBase> ColumnItems { get; }
    }
}
