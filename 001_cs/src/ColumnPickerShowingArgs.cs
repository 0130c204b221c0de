using C1.Win.FlexGrid.ColumnPicker;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Defines a set of event data for the column picker showing event; the showing can be cancelled.
    /// </summary>
    public class ColumnPickerShowingArgs : CancelEventArgs, IColumnPickerShownArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnPickerShowingArgs"/> class.
        /// </summary>
        /// <param name="columnItems">Collection of the column items shown in the tree view.</param>
        public ColumnPickerShowingArgs(IList<ColumnPickerItemBase> columnItems)
        {
            // ReadOnlyCollection wraps the given list without copying it, so later changes to that
            // list show through to handlers; a null list throws ArgumentNullException.
            ColumnItems = new ReadOnlyCollection<ColumnPickerItemBase>(columnItems);
        }

        /// <summary>
        /// Gets collection of the column items shown in the tree view.
        /// </summary>
        public ReadOnlyCollection<ColumnPickerItemBase> ColumnItems { get; }
    }
}
