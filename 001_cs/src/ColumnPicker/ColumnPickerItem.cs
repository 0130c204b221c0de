namespace C1.Win.FlexGrid.ColumnPicker
{
    /// <summary>
    /// Concrete object that represents an item to show in the ColumnPicker view.
    /// </summary>
    public class ColumnPickerItem : ColumnPickerItemBase
    {
        /// <summary>
        /// Gets the associated <see cref="Column"/>.
        /// </summary>
        public Column Column { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="ColumnPickerItem"/>.
        /// </summary>
        /// <param name="column">The associated column.</param>
        public ColumnPickerItem(Column column)
        {
            // The column is stored as given. HiddenColumns casts each picker item back to
            // ColumnPickerItem to reach it.
            Column = column;
        }
    }
}
