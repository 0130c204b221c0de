using System;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.GridChanged"/> event.
    /// </summary>
    public class GridChangedEventArgs : EventArgs
    {
        internal GridChangedEventArgs(GridChangedTypeEnum type)
        {
            // Every index is -1 for a change that covers no particular cell range, so handlers
            // must check for -1 before using these as indexes.
            this.StartRow = this.EndRow = this.StartColumn = this.EndColumn = -1;
            this.GridChangedType = type;
        }

        /// <summary>
        /// Arguments come as start row, start column, then end row, end column.
        /// </summary>
        internal GridChangedEventArgs(GridChangedTypeEnum type, int startRow, int startCol, int endRow, int endCol)
        {
            this.StartRow = startRow;
            this.StartColumn = startCol;
            this.EndRow = endRow;
            this.EndColumn = endCol;
            this.GridChangedType = type;
        }

        internal GridChangedEventArgs(GridChangedTypeEnum type, int row, int col)
        {
            this.StartRow = row;
            this.StartColumn = col;
            // For a single cell, the end indexes are -1 rather than copies of row and col, so code
            // that reads a range must not assume EndRow is at least StartRow.
            this.EndRow = this.EndColumn = -1;
            this.GridChangedType = type;
        }

        /// <summary>
        /// Gets a <see cref="GridChangedTypeEnum"/> that indicates type of the changes that have been applied to the view.
        /// </summary>
        public GridChangedTypeEnum GridChangedType { get; }

        /// <summary>
        /// Gets the index of the first row in the range that was changed.
        /// </summary>
        public int StartRow { get; }

        /// <summary>
        /// Gets the index of the first column in the range that was changed.
        /// </summary>
        public int StartColumn { get; }

        /// <summary>
        /// Gets the index of the last row in the range that was changed.
        /// </summary>
        public int EndRow { get; }

        /// <summary>
        /// Gets the index of the last column in the range that was changed.
        /// </summary>
        public int EndColumn { get; }
    }
}
