using C1.Win.FlexGrid.Localization;
using System.ComponentModel;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provides ColumnPicker settings.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ColumnPickerInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether the Column picker menu item shown in columns context menu.
        /// </summary>
        [C1Description("ColumnPickerInfoShowColumnMenuItem", "Defines whether the Column picker menu item shown in columns context menu.")]
        [DefaultValue(false)]
        public bool ShowColumnMenuItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Column picker tool button shown in FlexGrid cell [0,0].
        /// </summary>
        [C1Description("ColumnPickerInfoShowToolButton", "Defines whether the Column picker tool button shown in FlexGrid cell [0,0].")]
        [DefaultValue(false)]
        public bool ShowToolButton { get; set; }

        /// <summary>
        /// Gets or sets type of the Column picker search.
        /// </summary>
        [C1Description("ColumnPickerSearchMode", "Defines type of the Column picker search.")]
        [DefaultValue(ColumnPickerSearchMode.None)]
        public ColumnPickerSearchMode SearchMode { get; set; }
    }
}
