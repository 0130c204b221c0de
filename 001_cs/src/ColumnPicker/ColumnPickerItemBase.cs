namespace C1.Win.FlexGrid.ColumnPicker
{
	/// <summary>
	/// Abstract object that represent an item to show in the ColumnPicker view.
    /// Used to compute the number of items being displayed in the view when using a <see cref="ColumnPickerSearchMode"/>.
	/// </summary>
	public abstract class ColumnPickerItemBase
	{
        /// <summary>
        /// Specify wether the <see cref="ColumnPickerItemBase"/> should be visible when using a <see cref="ColumnPickerSearchMode"/>.
        /// </summary>
		public bool Visible = true;
	}
}
