using System;
using System.Drawing.Design;
#if (!UWP)
using System.ComponentModel;
#endif
#if WPF
namespace C1.WPF.FlexGrid.MultiRow
#else
namespace C1.Win.FlexGrid.MultiRow
#endif
{
    /// <summary>
    /// Represents basic properties and methods for multi-row field. Implements <see cref="IMultiRowFieldInfo"/>.
	/// Accepts the field name, field caption and boundaries of the area occupied by the field.
    /// </summary>
	/// <seealso cref="IMultiRowFieldInfo"/>
#if !WPF
    [EditorAttribute("C1.Win.FlexGrid.Design.MultiRowCollectionEditor, C1.Win.FlexGrid.Design" + C1.BuildInfo.VersionSuffix + ", Version=" + C1.BuildInfo.Version + ", Culture=neutral, PublicKeyToken=" + C1.BuildInfo.PublicKeyToken,
        typeof(UITypeEditor))]
#endif
#if WPF
    public class MultiRowFieldInfo : IMultiRowFieldInfo
#else
#if !UWP
    [ToolboxItem(false)]
#endif
    public class MultiRowFieldInfo : IMultiRowFieldInfo
#endif
    {
        /// <summary>
        /// Creates a new instance of the <see cref="MultiRowFieldInfo"/> class.
        /// </summary>
        /// <param name="name">Field name.</param>
        /// <param name="caption">Field caption.</param>
        /// <param name="firstRow">First row which the field occupies.</param>
        /// <param name="firstCol">First column which the field occupies.</param>
        /// <param name="lastRow">Last row which the field occupies.</param>
        /// <param name="lastCol">Last column which the field occupies.</param>
        public MultiRowFieldInfo(string name, string caption,
			int firstRow, int firstCol, int lastRow, int lastCol)
        {
            this.Name = name;
            this.Caption = caption;
            this.FirstRow = firstRow;
            this.FirstCol = firstCol;
            this.LastRow = lastRow;
            this.LastCol = lastCol;
        }

        /// <summary>
        /// Gets the field name.
        /// </summary>
        public string Name { get; }
		/// <summary>
		/// Gets the field caption.
		/// </summary>
		public string Caption { get; }
		/// <summary>
		/// Gets the first row which the field occupies.
		/// </summary>
		public int FirstRow { get; }
        /// <summary>
        /// Gets the first column which the field occupies.
        /// </summary>
        public int FirstCol { get; }
        /// <summary>
        /// Gets the last row which the field occupies.
        /// </summary>
        public int LastRow { get; }
        /// <summary>
        /// Gets the last column which the field occupies.
        /// </summary>
        public int LastCol { get; }
    }
}
